/*
 * The automatic play that the window's closing ends. Nothing in this part of the client starts it,
 * so end has nothing to stop.
 */
namespace player
{
    public class AutoMNG
    {
        public static AutoMNG Instance = new AutoMNG();

        public void end()
        {
        }
    }
}
