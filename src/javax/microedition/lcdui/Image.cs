/*
 * An image of the port: a MonoGame texture in device pixels. Images loaded from bundled PNGs hold
 * a Texture2D; createImage(w, h) makes a render target, sized in game units times the zoom, that
 * its Graphics draws into.
 */
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace javax.microedition.lcdui
{
    public class Image
    {
        public Texture2D Texture;
        private lib.mGraphics graphics;

        public int Width
        {
            get { return Texture.Width; }
        }

        public int Height
        {
            get { return Texture.Height; }
        }

        /// <summary>
        /// Draws into this image; only an image from createImage(w, h) can be drawn into.
        /// </summary>
        public lib.mGraphics Graphics
        {
            get { return graphics ?? (graphics = new lib.mGraphics(new javax.microedition.lcdui.Graphics(Texture.GraphicsDevice, (RenderTarget2D)Texture))); }
        }

        public static Image createImage(int w, int h)
        {
            int zoom = lib.mGraphics.zoomLevel;
            return new Image { Texture = new RenderTarget2D(main.TCanvas.instance.GraphicsDevice, w * zoom, h * zoom, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents) };
        }

        public static Image createImage(Stream png)
        {
            return new Image { Texture = Texture2D.FromStream(main.TCanvas.instance.GraphicsDevice, png) };
        }
    }
}
