/*
 * The game canvas that Program.Main runs. load sizes the screen in game units, loads the fonts and
 * the map art and connects to the server. Each tick update runs the server's messages, the game
 * screen, the open dialog J and the notice bar; paint draws them in that order, the dialog on top.
 * Input lands in the static fields that dialogs and screens read: the key arrays, the pointer point
 * and its press and release flags.
 */
using System;
using Calvalor;
using javax.microedition.lcdui;
using lib;
using map;
using model;
using network;
using screen;

namespace main
{
    public class CCanvas : TCanvas, IActionListener
    {
        /// <summary>
        /// l: the game runs; GameMidlet.exit clears it. a: low detail, which skips the map's
        /// overlay and weather. h: draws the ground below the map's last row. W2: the pointer
        /// UI, from hasPointerEvents.
        /// </summary>
        public static bool l_Renamed_Field = true;
        public static bool a_Renamed_Field;
        public static bool h_Renamed_Field = true;
        public static bool W2;
        public static int nRun;
        public static int d2;
        public static int e2;
        public static bool[] keyPressed = new bool[14];
        public static bool[] keyHold = new bool[14];
        /// <summary>
        /// ae2: the pointer was pressed and not yet used; isPointerJustRelease: it was released
        /// during the last tick. Both are read at the last pointer point.
        /// </summary>
        public static bool ae2;
        public static bool isPointerJustRelease;
        private static int pointerX;
        private static int pointerY;
        public static Dialog J;
        public static FrameDrawer N = new FrameDrawer();
        private static CCanvas me;
        private mGraphics g;

        public CCanvas()
        {
            me = this;
        }

        public static CCanvas gI()
        {
            return me;
        }

        public static void f2()
        {
            Array.Clear(keyPressed);
        }

        public static void g2()
        {
            Array.Clear(keyHold);
        }

        /// <summary>
        /// True when the last pointer point lies in the rectangle, edges included.
        /// </summary>
        public static bool b(int x, int y, int w, int h)
        {
            return pointerX >= x && pointerX <= x + w && pointerY >= y && pointerY <= y + h;
        }

        /// <summary>
        /// A bundled PNG, or null when there is none.
        /// </summary>
        public static Image loadImage(string path)
        {
            try
            {
                using (System.IO.Stream s = Rms.getResourceAsStream(path))
                {
                    return Image.createImage(s);
                }
            }
            catch (System.IO.IOException)
            {
                return null;
            }
        }

        public void perform(int id, object param)
        {
            switch (id)
            {
            case 8882:
                J = null;
                break;
            case 8883:
            {
                Message m = new Message(7);
                m.writer().writeUTF(((ConfirmDialog)J).inputField.Text);
                Session_ME.gI().sendMessage(m);
                J = null;
                break;
            }
            case 8884:
            {
                Message m = new Message(8);
                m.writer().writeUTF(((TextInputDialog)J).nameField.Text);
                m.writer().writeUTF(((TextInputDialog)J).contentField.Text);
                Session_ME.gI().sendMessage(m);
                J = null;
                break;
            }
            }
        }

        protected internal override void init()
        {
            W2 = hasPointerEvents();
        }

        protected internal override void load()
        {
            // The back buffer keeps what is drawn while a frame draws into an image.
            GraphicsDevice.PresentationParameters.RenderTargetUsage = Microsoft.Xna.Framework.Graphics.RenderTargetUsage.PreserveContents;
            d2 = ZoomedWidth;
            e2 = ZoomedHeight;
            g = new mGraphics(Surface);
            mFont.loadFont();
            TileMap.loadImage();
            GameScr.gI();
            Session_ME.gI().connect();
        }

        protected internal override void update()
        {
            if (!l_Renamed_Field)
            {
                return;
            }
            nRun++;
            Session_ME.gI().update();
            GameScr.gI().update();
            if (J != null)
            {
                J.Update();
            }
            NoticeBoard.Update();
            isPointerJustRelease = false;
        }

        protected internal override void paint(Graphics surface)
        {
            g.setColor(0x70A0D0);
            g.fillRect(0, 0, d2, e2);
            GameScr.gI().paint(g);
            NoticeBoard.Paint(g);
            if (J != null)
            {
                J.Paint(g);
            }
        }

        protected internal override void onPointerPressed(int x, int y)
        {
            pointerX = x;
            pointerY = y;
            ae2 = true;
            if (J == null)
            {
                GameScr.gI().pointerPressed(x, y);
            }
        }

        protected internal override void onPointerDragged(int x, int y)
        {
            pointerX = x;
            pointerY = y;
        }

        protected internal override void onPointerReleased(int x, int y)
        {
            pointerX = x;
            pointerY = y;
            isPointerJustRelease = true;
        }

        protected internal override void onKeyPressed(int keyCode)
        {
            if (J != null)
            {
                J.HandleKey(keyCode);
            }
        }

        protected internal override void onKeyReleased(int keyCode)
        {
        }
    }
}
