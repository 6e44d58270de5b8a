/*
 * Checks the client's start-up state and low-level services: the stored zoom and logical canvas
 * size, key conversion, scaled drawing, font wrapping, and game init from provider.txt. These
 * tests read and change static state, so they share one fixture through the "client" collection.
 * The init test restores the provider file in a finally block, so later tests see the original
 * contents.
 */
using System;
using System.IO;
using javax.microedition.lcdui;
using lib;
using main;
using Microsoft.Xna.Framework.Input;
using network;
using Xunit;

namespace Client.Tests
{
    [Collection("client")]
    public class StartTests
    {
        private ClientFixture f;

        public StartTests(ClientFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void StartsAt640x480ZoomTwoAndStoresBounds()
        {
            // A 640 by 480 device at zoom 2 gives a 320 by 240 logical canvas, and the zoom is
            // saved under "bounds".
            Assert.Equal(2, Rms.loadRMSInt("bounds"));
            Assert.Equal(2, mGraphics.zoomLevel);
            Assert.Equal(320, CCanvas.width);
            Assert.Equal(240, CCanvas.height);
            Assert.True(CCanvas.isTouch);
        }

        [Fact]
        public void ConvertMapsKeysToGameCodes()
        {
            // Unshifted keys give lower-case letters and plain digits.
            Assert.Equal(new int[] { 'q', 'z', '7', '0', '2' }, f.Canvas.Convert(new[] { Keys.Q, Keys.Z, Keys.NumPad7, Keys.D0, Keys.D2 }));
            // With LeftShift held, Q becomes 'Q', D0 becomes ')' and D2 becomes '@', while the
            // modifier itself yields 0.
            Assert.Equal(new int[] { 'Q', ')', '@', 0 }, f.Canvas.Convert(new[] { Keys.Q, Keys.D0, Keys.D2, Keys.LeftShift }));
            // An unmapped key such as OemQuestion yields 0.
            Assert.Equal(new[] { 19, -5, -1, -2, -3, -4, -6, -7, ' ', 0 }, f.Canvas.Convert(new[] { Keys.Back, Keys.Enter, Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.F1, Keys.F2, Keys.Space, Keys.OemQuestion }));
        }

        [Fact]
        public void GraphicsScalesPositionsClipAndImageSizes()
        {
            // Sizes are given in game units and stored at device size, so an 8 by 4 image has a
            // 16-pixel-wide texture, while getHeight reports game units and a null image measures
            // 0.
            Image img = Image.createImage(8, 4);
            Assert.Equal(16, img.Width);
            Assert.Equal(8, mGraphics.getHeight(img) * 2);
            Assert.Equal(0, mGraphics.getWidth(null));
            mGraphics g = img.Graphics;
            // Begin must come before drawing, and End plus ResetTarget after it before GetData.
            // The first black fill sets every pixel, so pixels outside the clip read R 0.
            g.Surface.Begin();
            g.setColor(0);
            g.fillRect(0, 0, 8, 4);
            g.translate(1, 0);
            g.setClip(0, 1, 3, 2);
            // mGraphics reports translate and clip in game units, and its Surface doubles them:
            // translate 1 becomes 2, and clip height 2 becomes 4.
            Assert.Equal(1, g.TranslateX);
            Assert.Equal(2, g.Surface.TranslateX);
            Assert.Equal(0, g.ClipX);
            Assert.Equal(1, g.ClipY);
            Assert.Equal(3, g.ClipWidth);
            Assert.Equal(4, g.Surface.ClipHeight);
            g.setColor(0xFF0000);
            g.fillRect(0, 0, 8, 4);
            g.Surface.End();
            g.Surface.ResetTarget();
            Microsoft.Xna.Framework.Color[] px = new Microsoft.Xna.Framework.Color[16 * 8];
            img.Texture.GetData(px);
            // Red only inside the clip: game x 1 to 3 and y 1 to 2, so device x 2 to 7 and y 2 to 5.
            for (int y = 0; y < 8; y++)
            {
                for (int x = 0; x < 16; x++)
                {
                    Assert.Equal(x >= 2 && x < 8 && y >= 2 && y < 6 ? 255 : 0, (int)px[y * 16 + x].R);
                }
            }
        }

        [Fact]
        public void FontMeasuresAndWrapsLines()
        {
            mFont font = mFont.Tahoma7Regular;
            Assert.True(font.getWidth("abcd") > font.getWidth("ab"));
            // The width is one pixel short of "aaaa b", so the break falls at the space. Blank
            // lines are kept, and a word with no space is cut at the given width.
            Assert.Equal(new[] { "aaaa", "bbbb" }, font.WrapLinesToArray("aaaa bbbb", font.getWidth("aaaa b") - 1));
            Assert.Equal(new[] { "a", "", "b" }, font.WrapLinesToArray("a\n\nb", 100));
            Assert.Equal(new[] { "abcd", "efgh" }, font.WrapLinesToArray("abcdefgh", font.getWidth("abcd")));
        }

        [Fact]
        public void InitGameReadsAgentAndProviderAndRefusesABadProvider()
        {
            string provider = Path.Combine(AppContext.BaseDirectory, "provider.txt");
            string good = File.ReadAllText(provider);
            try
            {
                GameMidlet.initGame();
                Assert.Equal("pc", GameMidlet.AgentName);
                Assert.Equal(0, GameMidlet.ProviderId);
                Assert.Same(MessageHandler.gI(), Session_ME.gI().MessageHandler);
                // 128 is outside the accepted provider range and "x" is not a number, so initGame
                // throws for each.
                File.WriteAllText(provider, "128");
                Assert.Throws<OverflowException>(() => GameMidlet.initGame());
                File.WriteAllText(provider, "x");
                Assert.Throws<FormatException>(() => GameMidlet.initGame());
            }
            finally
            {
                File.WriteAllText(provider, good);
            }
        }
    }
}
