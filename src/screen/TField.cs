/*
 * A one-line text field. keyPressed takes TCanvas key codes: 19 (Back) deletes the last character
 * and printable codes are added, digits only when InputType is the J2ME NUMERIC constraint (2);
 * with the PASSWORD flag (0x10000) paint shows stars. cmdClear empties the text. paint leaves the
 * clip cut to the field.
 */
using lib;
using main;

namespace screen
{
    public class TField : IActionListener
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public bool isFocus;
        public string title = "";
        public string Text = "";
        public int InputType;
        public Command cmdClear;
        private int caret;

        public TField()
        {
            cmdClear = new Command(CString.clear, this, 0, null);
        }

        public void perform(int id, object param)
        {
            Text = "";
        }

        public void keyPressed(int keyCode)
        {
            if (keyCode == 19)
            {
                if (Text.Length > 0)
                {
                    Text = Text.Substring(0, Text.Length - 1);
                }
            }
            else if (keyCode >= 32 && ((InputType & 0xFFFF) != 2 || keyCode >= '0' && keyCode <= '9'))
            {
                Text += (char)keyCode;
            }
        }

        public void update()
        {
            caret++;
        }

        public void paint(mGraphics g)
        {
            g.setColor(isFocus ? 0xFFFFFF : 0xD8D8D8);
            g.fillRect(x, y, width, height);
            g.setColor(0);
            g.drawRect(x, y, width, height);
            string shown = ((InputType & 0x10000) != 0 ? new string('*', Text.Length) : Text) + (isFocus && caret / 5 % 2 == 0 ? "|" : "");
            g.setClip(x + 2, y, width - 4, height);
            // A text wider than the field shows its end.
            int over = mFont.Tahoma7Regular.getWidth(shown) - (width - 6);
            mFont.Tahoma7Regular.drawString(g, shown, x + 3 - (over > 0 ? over : 0), y + (height - mFont.Tahoma7Regular.Height) / 2, 0);
        }
    }
}
