/*
 * What screens and dialogs share: d2 is the index of the item under the pointer (-1 for none), g
 * the height of a field's text row, i the height of the soft-key bar below the content, which a PC
 * screen lacks. a(Command) tells whether the pointer was just released on the command's button.
 */
using Calvalor;
using main;

namespace screen
{
    public class CScreen
    {
        public static int d2 = -1;
        public static int g = 14;
        public static int i;

        public static bool a(Command c)
        {
            return CCanvas.isPointerJustRelease && CCanvas.ae2 && CCanvas.b(c.f, c.g, FrameDrawer.W, FrameDrawer.H);
        }
    }
}
