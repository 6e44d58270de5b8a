/*
 * Draws images by id: big/{id}.png, loaded on first use; an id with no image draws nothing.
 */
using System.Collections.Generic;
using javax.microedition.lcdui;

namespace lib
{
    public class BigImage
    {
        private static Dictionary<int, Image> images = new Dictionary<int, Image>();

        public static void draw(mGraphics g, int id, int x, int y, int transform, int anchor)
        {
            Image img;
            if (!images.TryGetValue(id, out img))
            {
                images[id] = img = main.CCanvas.loadImage("/big/" + id + ".png");
            }
            if (img != null)
            {
                g.drawRegion(img, 0, 0, mGraphics.getWidth(img), mGraphics.getHeight(img), transform, x, y, anchor);
            }
        }
    }
}
