/*
 * The game canvas that Program.Main runs. load sizes the screen in game units, loads the fonts and
 * the map art and connects to the server. Each tick update runs the server's messages, the game
 * screen, the open dialog currentDialog and the notice bar; paint draws them in that order, the
 * dialog on top. Input lands in the static fields that dialogs and screens read: the key arrays,
 * the pointer point and its press and release flags.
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
        /// isRunning: the game runs; GameMidlet.exit clears it. isLowGraphics: low detail, which
        /// skips the map's overlay and weather. isDrawGround: draws the ground below the map's last
        /// row. isTouch: the pointer UI, from hasPointerEvents.
        /// </summary>
        public static bool isRunning = true;
        public static bool isLowGraphics;
        public static bool isDrawGround = true;
        public static bool isTouch;
        public static int nRun;
        public static int width;
        public static int height;
        public static bool[] keyPressed = new bool[14];
        public static bool[] keyHold = new bool[14];
        /// <summary>
        /// isPointerClick: the pointer was pressed and not yet used; isPointerJustRelease: it was
        /// released during the last tick. Both are read at the last pointer point.
        /// </summary>
        public static bool isPointerClick;
        public static bool isPointerJustRelease;
        private static int pointerX;
        private static int pointerY;
        public static Dialog currentDialog;
        public static FrameDrawer frameDrawer = new FrameDrawer();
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

        public static void clearKeyPressed()
        {
            Array.Clear(keyPressed);
        }

        public static void clearKeyHold()
        {
            Array.Clear(keyHold);
        }

        /// <summary>
        /// True when the last pointer point lies in the rectangle, edges included.
        /// </summary>
        public static bool isPointerIn(int x, int y, int w, int h)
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
                currentDialog = null;
                break;
            case 8883:
            {
                Message m = new Message(7);
                m.writer().writeUTF(((ConfirmDialog)currentDialog).inputField.Text);
                Session_ME.gI().sendMessage(m);
                currentDialog = null;
                break;
            }
            case 8884:
            {
                Message m = new Message(8);
                m.writer().writeUTF(((TextInputDialog)currentDialog).nameField.Text);
                m.writer().writeUTF(((TextInputDialog)currentDialog).contentField.Text);
                Session_ME.gI().sendMessage(m);
                currentDialog = null;
                break;
            }
            }
        }

        protected internal override void init()
        {
            isTouch = hasPointerEvents();
        }

        protected internal override void load()
        {
            // The back buffer keeps what is drawn while a frame draws into an image.
            GraphicsDevice.PresentationParameters.RenderTargetUsage = Microsoft.Xna.Framework.Graphics.RenderTargetUsage.PreserveContents;
            width = ZoomedWidth;
            height = ZoomedHeight;
            g = new mGraphics(Surface);
            mFont.loadFont();
            TileMap.loadImage();
            GameScr.gI();
            Session_ME.gI().connect();
        }

        protected internal override void update()
        {
            if (!isRunning)
            {
                return;
            }
            nRun++;
            Session_ME.gI().update();
            GameScr.gI().update();
            if (currentDialog != null)
            {
                currentDialog.Update();
            }
            NoticeBoard.Update();
            isPointerJustRelease = false;
        }

        protected internal override void paint(Graphics surface)
        {
            g.setColor(0x70A0D0);
            g.fillRect(0, 0, width, height);
            GameScr.gI().paint(g);
            NoticeBoard.Paint(g);
            if (currentDialog != null)
            {
                currentDialog.Paint(g);
            }
        }

        protected internal override void onPointerPressed(int x, int y)
        {
            pointerX = x;
            pointerY = y;
            isPointerClick = true;
            if (currentDialog == null)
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
            if (currentDialog != null)
            {
                currentDialog.HandleKey(keyCode);
            }
        }

        protected internal override void onKeyReleased(int keyCode)
        {
        }
    }
}
