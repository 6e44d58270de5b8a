/*
 * One text of the notice bar: a the text, b its font, c the ticks it holds still.
 */
using lib;

namespace screen
{
    public sealed class NoticeEntry
    {
        public string a;
        public mFont b;
        public int c;

        public NoticeEntry(string text) : this(text, mFont.Tahoma7Regular, 50)
        {
        }

        public NoticeEntry(string text, mFont font, int ticks)
        {
            this.a = text;
            this.b = font;
            this.c = ticks;
        }
    }
}
