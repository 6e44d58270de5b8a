/*
 * Draws boxes: a(x, y, w, h, g) a framed box, a(g) the bar behind a dialog's command buttons,
 * a(g, left, center, right) the buttons, W by H at each command's f and g, and the instance method
 * that CCanvas.N holds, a box with lines of text centred in it.
 */
using lib;
using main;
using screen;

namespace Calvalor
{
    public class FrameDrawer
    {
        public const int W = 70;
        public const int H = 24;

        public static void a(int x, int y, int w, int h, mGraphics g)
        {
            g.setColor(0x6B4A2B);
            g.fillRect(x, y, w, h);
            g.setColor(0xF3E3C0);
            g.fillRect(x + 1, y + 1, w - 2, h - 2);
        }

        public static void a(mGraphics g)
        {
            g.setColor(0x3A2A1A);
            g.fillRect(0, CCanvas.e2 - H - 4, CCanvas.d2, H + 4);
        }

        public static void a(mGraphics g, Command left, Command center, Command right)
        {
            a(g, left);
            a(g, center);
            a(g, right);
        }

        private static void a(mGraphics g, Command c)
        {
            if (c != null)
            {
                a(c.f, c.g, W, H, g);
                mFont.Tahoma8Bold.drawString(g, c.caption, c.f + W / 2, c.g + (H - mFont.Tahoma8Bold.Height) / 2, 2);
            }
        }

        /// <summary>
        /// A framed box with the lines centred, 13 units apart, in the font given or Tahoma8Bold.
        /// </summary>
        public void a(mGraphics g, int x, int y, int w, int h, string[] lines, mFont font)
        {
            a(x, y, w, h, g);
            for (int i = 0; i < lines.Length; i++)
            {
                (font ?? mFont.Tahoma8Bold).drawString(g, lines[i], x + w / 2, y + 4 + i * 13, 2);
            }
        }
    }
}
