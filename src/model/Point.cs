/*
 * Holds an x, y pair plus four extra integers. Both constructors leave the extras at 0, and the
 * parameterless one places the point at 0, 0.
 */
namespace model
{
    public sealed class Point
    {
        public int x;
        public int y;
        public int extra1;
        public int extra2;
        public int extra3;
        public int extra4;

        public Point()
        {
            this.x = 0;
            this.y = 0;
        }

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
