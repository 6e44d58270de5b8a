/*
 * The MIDP Graphics of the port. It draws in device pixels with MonoGame's SpriteBatch onto the back
 * buffer or, for an Image made by createImage(w, h), onto that image's render target. Positions
 * move with the translation and every draw is cut to the clip by the scissor test; setting a clip
 * first flushes what was drawn under the old one. Anchors take mGraphics' MIDP values, and
 * drawRegion's transform 2 mirrors the region left to right. Begin opens a frame with no
 * translation and the whole target as clip; End flushes it.
 */
using System;
using lib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace javax.microedition.lcdui
{
    /// <summary>
    /// Every draw, shapes included, becomes a sprite in one SpriteBatch: a stretched and tinted
    /// white pixel for rectangles and lines, or an image's texture for images and regions. The
    /// batch stays open between Begin and End, and the translation only shifts destination
    /// rectangles. The render target and the clip take effect only in End, which sets them just
    /// before the batch draws, so setClip has to end the batch and open it again. Outlines, arcs
    /// and rounded rectangles are built from fillRect and drawLine, so they use the same colour and
    /// thickness.
    /// </summary>
    public class Graphics
    {
        /// <summary>
        /// Width in pixels of drawLine's lines and drawRect's edges; drawArc and drawRoundRect get
        /// it through drawLine.
        /// </summary>
        public int thickness = 1;
        private GraphicsDevice device;
        private RenderTarget2D target;
        private SpriteBatch batch;
        /// <summary>
        /// A 1 by 1 white texture that fillRect and drawLine stretch and tint with color.
        /// </summary>
        private Texture2D pixel;
        private Color color = Color.Black;
        /// <summary>
        /// Held in device pixels with the translation already added and cut to Bounds; ClipX and
        /// ClipY subtract the current translation to give it back in caller coordinates.
        /// </summary>
        private Rectangle clip;
        private bool begun;
        /// <summary>
        /// ScissorTestEnable makes the batch honour device.ScissorRectangle, which End sets to
        /// clip.
        /// </summary>
        private static RasterizerState scissor = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };

        public Graphics(GraphicsDevice device) : this(device, null)
        {
        }

        public Graphics(GraphicsDevice device, RenderTarget2D target)
        {
            this.device = device;
            this.target = target;
            this.batch = new SpriteBatch(device);
            this.pixel = new Texture2D(device, 1, 1);
            this.pixel.SetData(new Color[] { Color.White });
            this.clip = Bounds;
        }

        public int TranslateX { get; private set; }
        public int TranslateY { get; private set; }
        public int ClipX { get { return clip.X - TranslateX; } }
        public int ClipY { get { return clip.Y - TranslateY; } }
        public int ClipWidth { get { return clip.Width; } }
        public int ClipHeight { get { return clip.Height; } }

        private Rectangle Bounds
        {
            // Uses the render target's size when there is one, or the back buffer's size when
            // drawing to the screen.
            get { return target != null ? target.Bounds : new Rectangle(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight); }
        }

        public static Color ToColor(int rgb)
        {
            // For example, 0x102030 gives red 16, green 32 and blue 48, with full alpha.
            return new Color((rgb >> 16) & 255, (rgb >> 8) & 255, rgb & 255);
        }

        public void Begin()
        {
            TranslateX = TranslateY = 0;
            clip = Bounds;
            begun = true;
            // PointClamp samples without smoothing, so scaled images keep hard pixel edges.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, scissor);
        }

        public void End()
        {
            // In Deferred mode the whole batch is drawn in batch.End, so the target and scissor
            // set here apply to every draw since Begin. The target is not reset afterwards;
            // ResetTarget does that.
            device.SetRenderTarget(target);
            device.ScissorRectangle = clip;
            batch.End();
            begun = false;
        }

        public void ResetTarget()
        {
            device.SetRenderTarget(null);
        }

        public void setClip(int x, int y, int w, int h)
        {
            // One scissor rectangle covers a whole batch, so draws queued under the old clip are
            // flushed with it before it changes.
            bool open = begun;
            if (open)
            {
                End();
            }
            // For example, with translation (10, 5), setClip(0, 0, 50, 40) gives the device
            // rectangle (10, 5, 50, 40), which is then cut to Bounds; a negative size gives an
            // empty clip.
            clip = Rectangle.Intersect(new Rectangle(x + TranslateX, y + TranslateY, Math.Max(w, 0), Math.Max(h, 0)), Bounds);
            if (open)
            {
                Begin(clip);
            }
        }

        private void Begin(Rectangle keep)
        {
            // Begin() resets the translation and the clip, so they are saved and put back to carry
            // them across the flush.
            int tx = TranslateX, ty = TranslateY;
            Begin();
            TranslateX = tx;
            TranslateY = ty;
            clip = keep;
        }

        public void translate(int x, int y)
        {
            TranslateX += x;
            TranslateY += y;
        }

        public void setColor(int rgb)
        {
            color = ToColor(rgb);
        }

        public void setColor(int red, int green, int blue)
        {
            color = new Color(red, green, blue);
        }

        private static int AnchorX(int x, int w, int anchor)
        {
            // HCENTER takes precedence over RIGHT, and any other anchor means left. For example,
            // with x 100 and w 20, HCENTER gives 90 and RIGHT gives 80.
            return (anchor & mGraphics.HCENTER) != 0 ? x - w / 2 : (anchor & mGraphics.RIGHT) != 0 ? x - w : x;
        }

        private static int AnchorY(int y, int h, int anchor)
        {
            return (anchor & mGraphics.VCENTER) != 0 ? y - h / 2 : (anchor & mGraphics.BOTTOM) != 0 ? y - h : y;
        }

        public void fillRect(int x, int y, int w, int h)
        {
            batch.Draw(pixel, new Rectangle(x + TranslateX, y + TranslateY, w, h), color);
        }

        /// <summary>
        /// The outline covers w + 1 by h + 1 pixels, as in MIDP, in lines thickness wide.
        /// </summary>
        public void drawRect(int x, int y, int w, int h)
        {
            // With thickness 1, drawRect(0, 0, 10, 5) fills (0,0,11,1), (0,5,11,1), (0,0,1,6) and
            // (10,0,1,6), covering 11 by 6 pixels.
            fillRect(x, y, w + thickness, thickness);
            fillRect(x, y + h, w + thickness, thickness);
            fillRect(x, y, thickness, h + thickness);
            fillRect(x + w, y, thickness, h + thickness);
        }

        public void drawLine(int x1, int y1, int x2, int y2)
        {
            // The pixel is scaled to the line's length along x and to thickness along y, then
            // rotated about the start point. A length of at least 1 makes a zero-length line still
            // draw a dot.
            float len = Math.Max(1, (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)));
            batch.Draw(pixel, new Vector2(x1 + TranslateX, y1 + TranslateY), null, color, (float)Math.Atan2(y2 - y1, x2 - x1), Vector2.Zero, new Vector2(len, thickness), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Outlines the part of the ellipse in the box from startAngle over arcAngle degrees,
        /// counter-clockwise from three o'clock, in short lines.
        /// </summary>
        public void drawArc(int x, int y, int w, int h, int startAngle, int arcAngle)
        {
            // Uses one chord for every 10 degrees, with at least one; for example, a 90-degree arc
            // gives 9. Sine is subtracted because y grows downward, which makes positive angles
            // turn counter-clockwise on screen.
            int steps = Math.Max(1, Math.Abs(arcAngle) / 10);
            for (int i = 0; i < steps; i++)
            {
                double a1 = (startAngle + arcAngle * i / (double)steps) * Math.PI / 180;
                double a2 = (startAngle + arcAngle * (i + 1) / (double)steps) * Math.PI / 180;
                drawLine(x + w / 2 + (int)(w / 2 * Math.Cos(a1)), y + h / 2 - (int)(h / 2 * Math.Sin(a1)), x + w / 2 + (int)(w / 2 * Math.Cos(a2)), y + h / 2 - (int)(h / 2 * Math.Sin(a2)));
            }
        }

        public void drawRoundRect(int x, int y, int w, int h, int arcWidth, int arcHeight)
        {
            int rx = arcWidth / 2, ry = arcHeight / 2;
            drawLine(x + rx, y, x + w - rx, y);
            drawLine(x + rx, y + h, x + w - rx, y + h);
            drawLine(x, y + ry, x, y + h - ry);
            drawLine(x + w, y + ry, x + w, y + h - ry);
            // Each corner gets a quarter arc in an arcWidth by arcHeight box: 0 to 90 is top
            // right, then top left, bottom left and bottom right.
            drawArc(x + w - arcWidth, y, arcWidth, arcHeight, 0, 90);
            drawArc(x, y, arcWidth, arcHeight, 90, 90);
            drawArc(x, y + h - arcHeight, arcWidth, arcHeight, 180, 90);
            drawArc(x + w - arcWidth, y + h - arcHeight, arcWidth, arcHeight, 270, 90);
        }

        /// <summary>
        /// Fills row by row, each row inset by the elliptic corner it passes through.
        /// </summary>
        public void fillRoundRect(int x, int y, int w, int h, int arcWidth, int arcHeight)
        {
            double rx = arcWidth / 2.0, ry = arcHeight / 2.0;
            for (int row = 0; row < h; row++)
            {
                // This is the vertical distance from the row's centre to the centre of the nearer
                // corner ellipse, and it is 0 for rows between the corners.
                double dy = Math.Max(0, Math.Max(ry - row - 0.5, row + 0.5 - (h - ry)));
                // For arcWidth and arcHeight 10, h 30 and row 0: ry is 5 and dy is 4.5, so the
                // square root is about 0.436 and the inset is (int)(5 - 2.18), which is 2.
                int inset = ry <= 0 ? 0 : (int)(rx - rx * Math.Sqrt(Math.Max(0, 1 - dy * dy / (ry * ry))));
                fillRect(x + inset, y + row, w - 2 * inset, 1);
            }
        }

        public void drawImage(Image img)
        {
            drawImage(img, 0, 0, 0);
        }

        public void drawImage(Image img, int x, int y, int anchor)
        {
            if (img != null)
            {
                drawRegion(img, 0, 0, img.Width, img.Height, 0, x, y, anchor);
            }
        }

        public void drawRegion(Image img, int xc, int yc, int wc, int hc, int transform, int x, int y, int anchor)
        {
            if (img == null)
            {
                return;
            }
            // The region's own size is used both to anchor it and as its destination size, so the
            // image is drawn at its texture's pixel size without scaling.
            Rectangle dest = new Rectangle(AnchorX(x, wc, anchor) + TranslateX, AnchorY(y, hc, anchor) + TranslateY, wc, hc);
            batch.Draw(img.Texture, dest, new Rectangle(xc, yc, wc, hc), Color.White, 0, Vector2.Zero, transform == 2 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
        }

        public void drawString(string s, int x, int y, int anchor, TemFont font)
        {
            // The font size is multiplied by the zoom because drawing is in device pixels; the
            // measured size then places the anchor.
            FontStashSharp.SpriteFontBase f = TemFont.Font(font.Height * mGraphics.zoomLevel);
            Vector2 size = f.MeasureString(s);
            f.DrawText(batch, s, new Vector2(AnchorX(x, (int)size.X, anchor) + TranslateX, AnchorY(y, (int)size.Y, anchor) + TranslateY), font.Color);
        }
    }
}
