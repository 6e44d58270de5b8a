/*
 * What screens and dialogs share: selectedIndex is the index of the item under the pointer (-1 for
 * none), rowHeight the height of a field's text row, softKeyHeight the height of the soft-key bar
 * below the content, which a PC screen lacks. isPointerReleasedOn tells whether the pointer was
 * just released on the command's button.
 */
using Calvalor;
using main;

namespace screen
{
    public class CScreen
    {
        public static int selectedIndex = -1;
        public static int rowHeight = 14;
        public static int softKeyHeight;

        public static bool isPointerReleasedOn(Command c)
        {
            return CCanvas.isPointerJustRelease && CCanvas.isPointerClick && CCanvas.isPointerIn(c.x, c.y, FrameDrawer.CommandWidth, FrameDrawer.CommandHeight);
        }
    }
}
