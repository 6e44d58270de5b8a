/*
 * Draws boxes: paintFrame a framed box, paintCommandBar the bar behind a dialog's command buttons,
 * paintCommands the buttons, CommandWidth by CommandHeight at each command's x and y, and
 * paintTextBox, through the instance that CCanvas.frameDrawer holds, a box with lines of text
 * centred in it.
 */
using lib;
using main;
using screen;

namespace Calvalor
{
    public class FrameDrawer
    {
        public const int CommandWidth = 70;
        public const int CommandHeight = 24;

        public static void paintFrame(int x, int y, int w, int h, mGraphics g)
        {
            g.setColor(0x6B4A2B);
            g.fillRect(x, y, w, h);
            g.setColor(0xF3E3C0);
            g.fillRect(x + 1, y + 1, w - 2, h - 2);
        }

        public static void paintCommandBar(mGraphics g)
        {
            g.setColor(0x3A2A1A);
            g.fillRect(0, CCanvas.height - CommandHeight - 4, CCanvas.width, CommandHeight + 4);
        }

        public static void paintCommands(mGraphics g, Command left, Command center, Command right)
        {
            paintCommand(g, left);
            paintCommand(g, center);
            paintCommand(g, right);
        }

        private static void paintCommand(mGraphics g, Command c)
        {
            if (c != null)
            {
                paintFrame(c.x, c.y, CommandWidth, CommandHeight, g);
                mFont.Tahoma8Bold.drawString(g, c.caption, c.x + CommandWidth / 2, c.y + (CommandHeight - mFont.Tahoma8Bold.Height) / 2, 2);
            }
        }

        /// <summary>
        /// A framed box with the lines centred, 13 units apart, in the font given or Tahoma8Bold.
        /// </summary>
        public void paintTextBox(mGraphics g, int x, int y, int w, int h, string[] lines, mFont font)
        {
            paintFrame(x, y, w, h, g);
            for (int i = 0; i < lines.Length; i++)
            {
                (font ?? mFont.Tahoma8Bold).drawString(g, lines[i], x + w / 2, y + 4 + i * 13, 2);
            }
        }
    }
}
