/*
 * One text of the notice bar: its text, its font and holdTicks, the ticks it holds still.
 */
using lib;

namespace screen
{
    public sealed class NoticeEntry
    {
        public string text;
        public mFont font;
        public int holdTicks;

        public NoticeEntry(string text) : this(text, mFont.Tahoma7Regular, 50)
        {
        }

        public NoticeEntry(string text, mFont font, int ticks)
        {
            this.text = text;
            this.font = font;
            this.holdTicks = ticks;
        }
    }
}
