/*
 * Wraps text drawing in a set of static fonts, each built once by loadFont and backed by a TemFont
 * chosen by its numeric id; drawing, width and height all go through that TemFont. WrapLines uses
 * getWidth to break text into lines no wider than a pixel limit, preferring to cut at the last
 * space.
 */
using System;
using System.Collections.Generic;
using javax.microedition.lcdui;

namespace lib
{
    public sealed class mFont
    {
		public static mFont TahomaBoldRed;
	    public static mFont TahomaBoldBlue;
		public static mFont TahomaBoldPurple;
		public static mFont TahomaBoldYellow;
		public static mFont TahomaBoldWhite;
		public static mFont TahomaBoldGreen;
	    public static mFont Tahoma7Regular;
	    public static mFont Tahoma7Blue1;
	    public static mFont Tahoma7White;
	    public static mFont Tahoma7Yellow;
	    public static mFont Tahoma7Grey;
		public static mFont Tahoma7Red;
		public static mFont Tahoma7Blue;
		public static mFont Tahoma7Green;
		public static mFont Tahoma8Bold;
		public static mFont NumberYellow;
		public static mFont NumberRed;
		public static mFont NumberGreen;
		public static mFont NumberWhite;
		public static mFont NumberOrange;
		int id;
	    private TemFont font;

        /// <summary>
        /// Must run before any static font is used, since they are null until then. The ids are not
        /// consecutive; each font's id is what selects its TemFont.
        /// </summary>
        public static void loadFont()
        {
            string font_normal = " 0123456789+-*='_?.,<>/[]{}!@#$%^&*():aáàảãạâấầẩẫậăắằẳẵặbcdđeéèẻẽẹêếềểễệfghiíìỉĩịjklmnoóòỏõọôốồổỗộơớờởỡợpqrstuúùủũụưứừửữựvxyýỳỷỹỵzwAÁÀẢÃẠĂẰẮẲẴẶÂẤẦẨẪẬBCDĐEÉÈẺẼẸÊẾỀỂỄỆFGHIÍÌỈĨỊJKLMNOÓÒỎÕỌÔỐỒỔỖỘƠỚỜỞỠỢPQRSTUÚÙỦŨỤƯỨỪỬỮỰVXYÝỲỶỸỴZW";
            TahomaBoldRed = new mFont(font_normal, "/font/tahoma_7b_red.png", "/font/tahoma_7b", 0, 1);
            TahomaBoldBlue = new mFont(font_normal, "/font/tahoma_7b_blue.png", "/font/tahoma_7b", 0, 2);
            TahomaBoldPurple = new mFont(font_normal, "/font/tahoma_7b_purple.png", "/font/tahoma_7b", 0, 3);
            TahomaBoldYellow = new mFont(font_normal, "/font/tahoma_7b_yellow.png", "/font/tahoma_7b", 0, 4);
            TahomaBoldWhite = new mFont(font_normal, "/font/tahoma_7b_white.png", "/font/tahoma_7b", 0, 7);
            TahomaBoldGreen = new mFont(font_normal, "/font/tahoma_7b_green.png", "/font/tahoma_7b", 0, 5);
            Tahoma7Regular = new mFont(font_normal, "/font/tahoma_7.png", "/font/tahoma_7", 0, 8);
            Tahoma7Blue1 = new mFont(font_normal, "/font/tahoma_7_blue1.png", "/font/tahoma_7", 0, 9);
            Tahoma7White = new mFont(font_normal, "/font/tahoma_7_white.png", "/font/tahoma_7", 0, 10);
            Tahoma7Yellow = new mFont(font_normal, "/font/tahoma_7_yellow.png", "/font/tahoma_7", 0, 11);
            Tahoma7Grey = new mFont(font_normal, "/font/tahoma_7_grey.png", "/font/tahoma_7", 0, 12);
            Tahoma7Red = new mFont(font_normal, "/font/tahoma_7_red.png", "/font/tahoma_7", 0, 13);
            Tahoma7Blue = new mFont(font_normal, "/font/tahoma_7_blue.png", "/font/tahoma_7", 0, 14);
            Tahoma7Green = new mFont(font_normal, "/font/tahoma_7_green.png", "/font/tahoma_7", 0, 15);
            Tahoma8Bold = new mFont(font_normal, "/font/tahoma_8b.png", "/font/tahoma_8b", -1, 16);
            string font_number = " 0123456789+-";
            NumberYellow = new mFont(font_number, "/font/number_yellow.png", "/font/number", 0, 17);
            NumberWhite = new mFont(font_number, "/font/number_white.png", "/font/number", 0, 20);
            NumberRed = new mFont(font_number, "/font/number_red.png", "/font/number", 0, 23);
            NumberGreen = new mFont(font_number, "/font/number_green.png", "/font/number", 0, 24);
            NumberOrange = new mFont(font_number, "/font/number_orange.png", "/font/number", 0, 26);
        }

        /// <summary>
        /// The TemFont is built from id, and the same id is passed on every drawString call.
        /// </summary>
        private mFont(string strs, string path, string spath, int alignX, int id)
	    {
	        this.id = id;
	        font = new TemFont(id);
	    }

	    public int getWidth(string text)
	    {
	        return font.getWidth(text);
	    }

        public int Height { get { return font.Height; } }

	    public void drawString(mGraphics g, string text, int x, int y, int anchor)
	    {
		    font.drawString(g, text, x, y, anchor, id);
	    }

	    public void drawString(mGraphics g, string text, int x, int y, int anchor, mFont mfont)
	    {
	        // Forwards the other font's id before this font's own, so TemFont receives both.
	        font.drawString(g, text, x, y, anchor, mfont.id, this.id);
	    }

	    /// <summary>
	    /// Builds lines character by character. A newline ends the current line, even an empty one,
	    /// and a line that grows past maxWidth is cut at its last space, which is dropped.
	    /// </summary>
	    public List<string> WrapLines(string text, int maxWidth)
	    {
	        List<string> lines = new List<string>();
	        string s = "";
	        for (int i = 0; i < text.Length; i++)
	        {
	            if (text[i] == '\n')
	            {
	                lines.Add(s);
	                s = "";
	            }
	            else
	            {
	                s += text[i];
	                if (getWidth(s) > maxWidth)
	                {
	                    // Searches back from the end for a space; if there is none, j is set to
	                    // cut before the last character, which i then steps back to so that it
	                    // starts the next line.
	                    int j = s.Length - 1;
	                    for (; ((j >= 0) && (s[j] != ' ')); j--) ;
	                    if (j < 0)
	                    {
	                        j = s.Length - 1;
	                        if (j > 0)
	                        {
	                            i--;
	                        }
	                    }
	                    lines.Add(s.Substring(0, j));
	                    // Rewinds i so that, after the loop's i++, reading resumes right after the
	                    // space. For example, "ab cd" overflowing at 'd' (i = 4, s of length 5,
	                    // space at j = 2) adds "ab", sets i to 2, and continues from 'c' at index
	                    // 3.
	                    i = i - (s.Length - j) + 1;
	                    s = "";
	                }
	                // The text left at the last character is added only if it is not all
	                // whitespace, so trailing blanks add no line and a final newline adds no empty
	                // line after it.
	                if ((i == text.Length - 1) && (!s.Trim().Equals("")))
	                {
	                    lines.Add(s);
	                }
	            }
	        }
            return lines;
	    }

	    public string[] WrapLinesToArray(string text, int maxWidth)
	    {
	        // Returns the same lines as WrapLines, in the same order, as an array.
	        List<string> lines = WrapLines(text, maxWidth);
	        string[] array = new string[lines.Count];
	        for (int i = 0; i < lines.Count; i++)
	        {
                array[i] = lines[i];
	        }
	        return array;
	    }
    }
}
