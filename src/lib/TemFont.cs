/*
 * Draws text for mFont. The bitmap font art is missing, so every font draws the TTF bundled under
 * font/ with FontStashSharp, at one size, in the colour its id names in mFont.loadFont. Sizes are in
 * game units; drawing renders at that size times the zoom. Anchors are mFont's: 0 left, 1 right,
 * 2 centred on x.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FontStashSharp;
using Microsoft.Xna.Framework;

namespace lib
{
    public class TemFont
    {
        private static FontSystem fonts;
        private static Dictionary<int, TemFont> byId = new Dictionary<int, TemFont>();
        public Color Color;

        public TemFont(int id)
        {
            this.Color = javax.microedition.lcdui.Graphics.ToColor(ColorOf(id));
            byId[id] = this;
        }

        private static int ColorOf(int id)
        {
            switch (id)
            {
                case 1:
                case 13:
                case 23:
                    return 0xE01010;
                case 2:
                case 14:
                    return 0x2050E0;
                case 9:
                    return 0x40A0FF;
                case 3:
                    return 0xA040C0;
                case 4:
                case 11:
                case 17:
                    return 0xF0D020;
                case 5:
                case 15:
                case 24:
                    return 0x20B020;
                case 7:
                case 10:
                case 20:
                    return 0xFFFFFF;
                case 12:
                    return 0x808080;
                case 26:
                    return 0xFF8020;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The bundled TTF at a pixel size; loaded on first use.
        /// </summary>
        public static SpriteFontBase Font(int size)
        {
            if (fonts == null)
            {
                fonts = new FontSystem(new FontSystemSettings { PremultiplyAlpha = false });
                fonts.AddFont(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "font", "DejaVuSans.ttf")));
            }
            return fonts.GetFont(size);
        }

        public int Height
        {
            get { return 12; }
        }

        public int getWidth(string text)
        {
            return (int)Math.Ceiling(Font(Height).MeasureString(text).X);
        }

        public void drawString(mGraphics g, string text, int x, int y, int anchor, int id)
        {
            g.drawString(text, x, y, anchor == 1 ? mGraphics.RIGHT : anchor == 2 ? mGraphics.HCENTER : mGraphics.LEFT, byId.GetValueOrDefault(id));
        }

        /// <summary>
        /// Draws the text in otherId's colour one unit down and right, then in ownId's over it.
        /// </summary>
        public void drawString(mGraphics g, string text, int x, int y, int anchor, int otherId, int ownId)
        {
            drawString(g, text, x + 1, y + 1, anchor, otherId);
            drawString(g, text, x, y, anchor, ownId);
        }
    }
}
