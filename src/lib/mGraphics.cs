/*
 * Draws in game coordinates on a Graphics surface that works in device pixels. Each draw call
 * multiplies positions and sizes by the shared zoomLevel, and the clip, translate and image-size
 * getters divide by it, so game code sees the smaller zoomed screen. TCanvas sets zoomLevel once
 * its viewport is known.
 */
using javax.microedition.lcdui;
using Microsoft.Xna.Framework;

namespace lib
{
    public class mGraphics
    {
        /// <summary>
        /// Anchor flags with the same values as MIDP Graphics, combined with |, so TOP | LEFT = 20;
        /// SOLID and DOTTED are stroke styles.
        /// </summary>
        public const int BASELINE = 64;
        public const int BOTTOM = 32;
        public const int DOTTED = 1;
        public const int HCENTER = 1;
        public const int LEFT = 4;
        public const int RIGHT = 8;
        public const int SOLID = 0;
        public const int TOP = 16;
        public const int VCENTER = 2;

        /// <summary>
        /// Shared by every mGraphics and by TCanvas input handling; stays 1 until
        /// TCanvas.checkZoomLevel changes it.
        /// </summary>
        public static int zoomLevel=1;
        public Graphics Surface;
        public mGraphics(Graphics g)
        {
            this.Surface = g;
            // Line thickness is fixed at construction: 1 at zoom 1 and 2 at any higher zoom, so an
            // instance built before the zoom is set keeps thickness 1.
            if (zoomLevel == 1)
            {
                this.Surface.thickness = 1;
            }
            else
            {
                this.Surface.thickness = 2;
            }
        }

        public virtual int ClipHeight
        {
            get
            {
                // Integer division truncates, so a 481-pixel clip at zoom 2 reads as 240.
                return this.Surface.ClipHeight / zoomLevel;
            }
        }

        public virtual int ClipWidth
        {
            get
            {
                return this.Surface.ClipWidth / zoomLevel;
            }
        }

        public virtual int ClipX
        {
            get
            {
                return this.Surface.ClipX / zoomLevel;
            }
        }

        public virtual int ClipY
        {
            get
            {
                return this.Surface.ClipY / zoomLevel;
            }
        }

        public virtual int TranslateX
        {
            get
            {
                return this.Surface.TranslateX / zoomLevel;
            }
        }

        public virtual int TranslateY
        {
            get
            {
                return this.Surface.TranslateY / zoomLevel;
            }
        }

        /// <summary>
        /// A null image has size 0; otherwise the pixel size is divided by the zoom, so a 64-pixel
        /// image at zoom 2 counts as 32 game units.
        /// </summary>
        public static int getWidth(Image img)
        {
            if (img == null)
            {
                return 0;
            }
            return img.Width/zoomLevel;
        }

        public static int getHeight(Image img)
        {
            if (img == null)
            {
                return 0;
            }
            return img.Height/zoomLevel;
        }

        public virtual void drawArc(int x, int y, int w, int h, int color, int stArg, int edArg)
        {
            Surface.setColor(color);
            // Only position and size are scaled; the start and end angles pass through unchanged.
            Surface.drawArc(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel, stArg, edArg);
        }

        public virtual void drawImage(Image img)
        {
            // Draws with no position or zoom scaling.
            Surface.drawImage(img);
        }

        public virtual void drawImage(Image img, int x, int y, int anchor)
        {
            Surface.drawImage(img, x * zoomLevel, y * zoomLevel, anchor);
        }

        public virtual void drawLine(int x1, int y1, int x2, int y2)
        {
            Surface.drawLine(x1 * zoomLevel, y1 * zoomLevel, x2 * zoomLevel, y2 * zoomLevel);
        }

        public virtual void drawRect(int x, int y, int w, int h)
        {
            Surface.drawRect(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel);
        }

        public virtual void drawRegion(Image img, int xc, int yc, int wc, int hc, int transform, int x, int y, int anchor)
        {
            // Both the source rectangle in the image and the target point are scaled, so source
            // coordinates are given in game units too; transform and anchor pass through
            // unchanged.
            Surface.drawRegion(img, xc * zoomLevel, yc * zoomLevel, wc * zoomLevel, hc * zoomLevel, transform, x * zoomLevel, y * zoomLevel, anchor);
        }

        public virtual void drawRoundRect(int x, int y, int w, int h, int rx, int ry)
        {
            Surface.drawRoundRect(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel, rx * zoomLevel, ry * zoomLevel);
        }

        public virtual void drawString(string s, int x, int y, int anchor, TemFont font)
        {
            Surface.drawString(s, x * zoomLevel, y * zoomLevel, anchor,font);
        }

        public virtual void fillRect(int x, int y, int w, int h)
        {
            // At zoom 2, fillRect(10, 5, 20, 8) covers device pixels from (20, 10) with a size of
            // 40 by 16.
            Surface.fillRect(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel);
        }

        public virtual void fillRoundRect(int x, int y, int w, int h, int rx, int ry)
        {
            Surface.fillRoundRect(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel, rx * zoomLevel, ry * zoomLevel);
        }

        public virtual void setClip(int x, int y, int w, int h)
        {
            Surface.setClip(x * zoomLevel, y * zoomLevel, w * zoomLevel, h * zoomLevel);
        }

        public virtual void setColor(int color)
        {
            Surface.setColor(color);
        }

        public virtual void setColor(int red, int green, int blue)
        {
            Surface.setColor(red, green, blue);
        }

        public virtual void translate(int x, int y)
        {
            // The offset is stored in device pixels, which TranslateX and TranslateY divide back
            // to game units.
            Surface.translate(x * zoomLevel, y * zoomLevel);
        }
    }
}
