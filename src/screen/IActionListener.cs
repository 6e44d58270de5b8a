/*
 * Receives a command's id and parameter when the command runs.
 */
namespace screen
{
    public interface IActionListener
    {
        void perform(int id, object param);
    }
}
