/*
 * Shared helpers: logging, random numbers, and whole-degree angle arithmetic on screen
 * coordinates (y grows downward), where angle gives the direction of (dx, dy) and cos and sin give
 * the two parts of a step of length r in that direction.
 */
using System;

namespace lib
{
    public class CRes
    {
        private static Random r = new Random();

        public static void println(string s)
        {
            SupportClass.WriteLine(s);
        }

        /// <summary>
        /// A random number from a up to but not including b.
        /// </summary>
        public static int nextInt(int a, int b)
        {
            return r.Next(a, b);
        }

        /// <summary>
        /// A random number from 0 up to but not including n.
        /// </summary>
        public static int random(int n)
        {
            return r.Next(n);
        }

        public static int abs(int a)
        {
            return Math.Abs(a);
        }

        /// <summary>
        /// The direction of (dx, dy) in whole degrees from 0 to 359: 0 is right, 90 down.
        /// </summary>
        public static int angle(int dx, int dy)
        {
            int a = (int)Math.Round(Math.Atan2(dy, dx) * 180 / Math.PI);
            return a < 0 ? a + 360 : a;
        }

        public static int cos(int angle, int r)
        {
            return (int)Math.Round(r * Math.Cos(angle * Math.PI / 180));
        }

        public static int sin(int angle, int r)
        {
            return (int)Math.Round(r * Math.Sin(angle * Math.PI / 180));
        }

        /// <summary>
        /// Moves the origin back to the screen's corner and opens the clip to the whole screen.
        /// </summary>
        public static void resetTranslate(mGraphics g)
        {
            g.translate(-g.TranslateX, -g.TranslateY);
            g.setClip(0, 0, main.CCanvas.width, main.CCanvas.height);
        }
    }
}
