/*
 * A captioned button: perform() hands its id and parameter to its listener, the canvas when none
 * is given. x and y place the button on the screen.
 */
namespace screen
{
    public class Command
    {
        public string caption;
        public int id;
        public object param;
        public int x;
        public int y;
        private IActionListener listener;

        public Command(string caption, IActionListener listener, int id, object param)
        {
            this.caption = caption;
            this.listener = listener;
            this.id = id;
            this.param = param;
        }

        public Command(string caption, int id, object param) : this(caption, null, id, param)
        {
        }

        public void perform()
        {
            (listener ?? main.CCanvas.gI()).perform(id, param);
        }
    }
}
