/*
 * Drives the game window on MonoGame. The constructor picks a back-buffer size from the stored
 * "bounds" setting and starts the game statics, and LoadContent reads the real viewport and
 * derives the shared zoom level. Each fixed 40 ms tick runs the subclass's update() and then turns
 * mouse, touch and keyboard state into pointer and key callbacks in zoomed game coordinates. Draw
 * wraps the subclass's paint() in Begin/End on one Graphics surface. Subclasses supply init, load,
 * update, paint and the five input callbacks; init runs before LoadContent, so the zoom level and
 * Surface exist only from load() on.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using javax.microedition.lcdui;
using lib;
using network;
using Game = Microsoft.Xna.Framework.Game;
using Timer = System.Timers.Timer;

namespace main
{
    public abstract class TCanvas : Game
    {
        /// <summary>
        /// Set in the constructor, so it refers to the last TCanvas built.
        /// </summary>
        public static TCanvas instance;
        public static bool bRun;
        public static int FPS=25;

        /// <summary>
        /// Viewport size in device pixels, set in LoadContent; ZoomedWidth, ZoomedHeight and the
        /// release check in UpdateInput read these values.
        /// </summary>
        public static int realHeight;
        public static int realWidth;

        public GraphicsDeviceManager graphicsMNG;
        public Graphics Surface;
        /// <summary>
        /// Window-size choice kept in Rms under "bounds": 1 gives 480x320, 3 gives 1024x768, and
        /// any other value gives 640x480.
        /// </summary>
        public static int bounds=-1;

        /// <summary>
        /// Last pointer position in game coordinates and whether the left button is held; kept
        /// between ticks so a press turns into drags and then a release.
        /// </summary>
        int mouseX = -1;
        int mouseY = -1;
        bool mouseDown = false;
        /// <summary>
        /// Touch state and key codes from the previous tick; oldState holds codes from Convert and
        /// starts empty, so on the first tick every held key is reported as pressed.
        /// </summary>
        TouchCollection tOldState;
        int[] oldState = new int[0];

        public TCanvas()
        {
            instance = this;
            graphicsMNG = new GraphicsDeviceManager(this);     

            bounds = Rms.loadRMSInt("bounds");

            // A negative value from loadRMSInt means there is no usable setting, so 2 is both
            // stored and used, which falls through to 640x480.
            if (bounds < 0)
            {
                Rms.saveRMSInt("bounds", bounds = 2);
            }

            if (bounds == 3)
            {
                graphicsMNG.PreferredBackBufferWidth = 1024;
                graphicsMNG.PreferredBackBufferHeight = 768;
            }
            else if (bounds == 1)
            {
                graphicsMNG.PreferredBackBufferWidth = 480;
                graphicsMNG.PreferredBackBufferHeight =320;
            }
            else
            { 
                graphicsMNG.PreferredBackBufferWidth = 640;
                graphicsMNG.PreferredBackBufferHeight = 480;
            
            }
            graphicsMNG.SynchronizeWithVerticalRetrace = true;            
            graphicsMNG.ApplyChanges();



            IsFixedTimeStep = true;
            // With FPS at 25, each fixed step is 1000 / 25 = 40 ms.
            TargetElapsedTime = TimeSpan.FromMilliseconds(1000f/FPS);
            IsMouseVisible = true;

            Window.Title = "Ninja School Online 143 v5 By Quill";
            Content.RootDirectory = "Content";

            // Game statics are set up here in the constructor, before MonoGame calls Initialize
            // and LoadContent.
            main.GameMidlet.initGame();

            this.Exiting += new EventHandler<EventArgs>(exitHandler);
            
        }
        /// <summary>
        /// On window exit, stops the auto task and music and closes the session; reconnect is set
        /// false before notifyWaitReConn, so the flag is already cleared when waiters are woken.
        /// </summary>
        public void exitHandler(object sender, EventArgs someArgs)
        {
            SupportClass.WriteLine("Exit");
            player.AutoMNG.Instance.end();
            Music.stopAll();

            Session_ME.gI().close();
            Session_ME.reconnect = false;
            Session_ME.notifyWaitReConn();
        }

               

        public static string PlatformName
        {
            get
            {
                return "WindowPC";
            }
        }

        public virtual int ZoomedHeight
        {
            get
            {
                // Divides the real size by the zoom and adds back the remainder; for example, a
                // height of 768 at zoom 3 gives 256 + 0 = 256, and the width of 1024 gives 341 + 1
                // = 342.
                return (realHeight / lib.mGraphics.zoomLevel) + realHeight % lib.mGraphics.zoomLevel;
            }
        }

        public virtual int ZoomedWidth
        {
            get
            {
                return (realWidth / lib.mGraphics.zoomLevel) + realWidth % lib.mGraphics.zoomLevel;
            }
        }

        protected override void Initialize()
        {
            // init runs before base.Initialize, which in MonoGame is what calls LoadContent, so
            // init cannot rely on realWidth, the zoom level or Surface.
            init();           
            base.Initialize();
        }

        protected override void LoadContent()
        {
            realWidth = GraphicsDevice.Viewport.Width;
            realHeight = GraphicsDevice.Viewport.Height;

            // The zoom must be set before load(), since every mGraphics call and
            // ZoomedWidth/ZoomedHeight scale by it.
            checkZoomLevel(realWidth, realHeight);

            CRes.println("RealW " + realWidth + " RealH " + realHeight + " Zoom=" + lib.mGraphics.zoomLevel);

            Surface = new Graphics(GraphicsDevice);
            load();
         
        }

        protected override void UnloadContent()
        {
        }

        protected internal abstract void onPointerDragged(int x, int y);
        protected internal abstract void onPointerPressed(int x, int y);
        protected internal abstract void onPointerReleased(int x, int y);       
        protected internal abstract void onKeyPressed(int keyCode);
        protected internal abstract void onKeyReleased(int keyCode);

        protected internal abstract void init();
        protected internal abstract void load();

        protected internal abstract void paint(javax.microedition.lcdui.Graphics g);
        protected internal abstract void update();

        /// <summary>
        /// Returns one code per key, in the same order, with 0 for keys it does not map; Shift on
        /// either side decides case and the digit-row symbols for the whole batch.
        /// </summary>
        public int[] Convert(Microsoft.Xna.Framework.Input.Keys[] keys)
        {
            int[] keysCode = new int[keys.Length];
            bool upper = keys.Contains(Microsoft.Xna.Framework.Input.Keys.LeftShift) ||
                keys.Contains(Microsoft.Xna.Framework.Input.Keys.RightShift);
            for (int i = 0; i < keys.Length; i++)
            {
                Microsoft.Xna.Framework.Input.Keys key = keys[i];
                int code = 0;
                if (key == Microsoft.Xna.Framework.Input.Keys.Back)
                {
                    // Special keys get fixed codes: Back 19, Enter -5, Up -1, Down -2, Left -3,
                    // Right -4, F1 -6, F2 -7; these skip the lowercasing below.
                    code = 19;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.Enter)
                {
                    code = -5;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.Up)
                {
                    code = -1;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.Down)
                {
                    code = -2;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.Left)
                {
                    code = -3;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.Right)
                {
                    code = -4;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.F1)
                {
                    code = -6;
                }
                else if (key == Microsoft.Xna.Framework.Input.Keys.F2)
                {
                    code = -7;
                }
                else
                {
                    if (key >= Microsoft.Xna.Framework.Input.Keys.A && key <= Microsoft.Xna.Framework.Input.Keys.Z)
                    {
                        // Keys.A..Z are named by one capital letter, so the first character of the
                        // name is the character code; for example, Keys.Q gives 'Q' (81), which
                        // becomes 'q' (113) below when no Shift is held.
                        code = key.ToString()[0];
                    }
                    else if (key >= Microsoft.Xna.Framework.Input.Keys.NumPad0 && key <= Microsoft.Xna.Framework.Input.Keys.NumPad9)
                    {
                        // NumPad0..NumPad9 have values 96..105, so subtracting 96 gives the digit
                        // and its text gives the character; for example, NumPad7 gives 7 and then
                        // '7'.
                        code = ((int)key - 96).ToString()[0];
                    }
                    else if (key >= Microsoft.Xna.Framework.Input.Keys.D0 && key <= Microsoft.Xna.Framework.Input.Keys.D9)
                    {
                        // D0..D9 have values 48..57, so the same steps give '0'..'9'; with Shift,
                        // the switch swaps in the symbol above each digit on a US layout, so D2
                        // gives '@'.
                        code = ((int)key - 48).ToString()[0];
                        if (upper)
                        {
                            switch (code)
                            {
                                case '1':
                                    code = '!';
                                    break;
                                case '2':
                                    code = '@';
                                    break;
                                case '3':
                                    code = '#';
                                    break;
                                case '4':
                                    code = '$';
                                    break;
                                case '5':
                                    code = '%';
                                    break;
                                case '6':
                                    code = '^';
                                    break;
                                case '7':
                                    code = '&';
                                    break;
                                case '8':
                                    code = '*';
                                    break;
                                case '9':
                                    code = '(';
                                    break;
                                case '0':
                                    code = ')';
                                    break;
                            }
                        }
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemComma)
                    {
                        code = ',';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemPeriod)
                    {
                        code = '.';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemTilde)
                    {
                        code = '\'';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.Space)
                    {
                        // code is still 0 here, so += gives the same code as assigning.
                        code += ' ';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemMinus)
                    {
                        code += '-';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemPlus)
                    {
                        code += '+';
                    }
                    else if (key == Microsoft.Xna.Framework.Input.Keys.OemQuestion && upper)
                    {
                        code += '?';
                    }

                    // Applies to every key in this branch, but only letters change; digits and
                    // punctuation come out of ToLower unchanged.
                    if (!upper)
                    {
                        code = char.ToLower((char)code);
                    }
                }
                keysCode[i] = code;
            }
            return keysCode;
        }

        /// <summary>
        /// Called every tick after update(); compares this tick's input with what was stored last
        /// tick and raises the subclass callbacks for each change.
        /// </summary>
        private void UpdateInput()
        {
            MouseState mouse = Mouse.GetState();
            var tState = TouchPanel.GetState();
            var keys = Keyboard.GetState();

            // When the window loses focus, everything still held is released: the mouse button,
            // any touch that was down or moving, and every stored key code, so no press is left
            // open while the window cannot see the matching release.
            if (!this.IsActive)
            {

                if (mouseDown)
                {
                    onPointerReleased(mouseX, mouseY);
                    mouseDown = false;
                }

                foreach (var touch in tOldState)
                {
                    if (touch.State == TouchLocationState.Pressed || touch.State == TouchLocationState.Moved)
                    {
                        onPointerReleased((int)touch.Position.X / mGraphics.zoomLevel, (int)touch.Position.Y / mGraphics.zoomLevel);
                    }
                }
                tOldState = new TouchCollection();

                if (oldState.Length > 0)
                {
                    for (int i = 0; i < oldState.Length; i++)
			{
			    int k = oldState[i];
                        if (k!=0)                        
                        {
                            onKeyReleased(k);
                        }
                    }
                    // Clearing oldState means keys still held when focus returns are reported as
                    // new presses.
                    oldState = new int[0];
                }
                return;
            }

            if (mouseDown)
            {                
                // Screen pixels are divided by the zoom to give game coordinates; at zoom 2, a
                // cursor at (301, 150) becomes (150, 75).
                mouseX = mouse.X / mGraphics.zoomLevel;
                mouseY = mouse.Y / mGraphics.zoomLevel;

                // A release is reported only while the cursor is within the right and bottom edges
                // of the viewport; until then, a raised button keeps sending drags at the current
                // position.
                if (mouse.LeftButton == ButtonState.Released && mouse.X <= realWidth && mouse.Y <= realHeight)
                {
                    mouseDown = false;
                    onPointerReleased(mouseX,mouseY);
                }
                else
                {
                    onPointerDragged(mouseX, mouseY);
                }                
            }
            else if (mouse.LeftButton == ButtonState.Pressed)
            {
                mouseDown = true;
                mouseX = mouse.X / mGraphics.zoomLevel;
                mouseY = mouse.Y / mGraphics.zoomLevel;
                onPointerPressed(mouseX, mouseY);
            }

            if (keys.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Escape))
            {
                // Escape closes the window at once; Exit raises Exiting, which runs exitHandler.
                Exit();
            }

            foreach (var touch in tState)
            {
                if (touch.State == TouchLocationState.Pressed)
                {
                    onPointerPressed((int)touch.Position.X / mGraphics.zoomLevel, (int)touch.Position.Y / mGraphics.zoomLevel);
                }
                else if (touch.State == TouchLocationState.Moved)
                {
                    onPointerDragged((int)touch.Position.X / mGraphics.zoomLevel, (int)touch.Position.Y / mGraphics.zoomLevel);
                }
                else if (touch.State == TouchLocationState.Released)
                {
                    onPointerReleased((int)touch.Position.X / mGraphics.zoomLevel, (int)touch.Position.Y / mGraphics.zoomLevel);
                }
            }

            // Kept so that the next unfocused tick can release touches that were still down.
            tOldState = tState;

            //xử lí key
            Microsoft.Xna.Framework.Input.Keys[] pressedKeys = keys.GetPressedKeys();
            int[] newCode = Convert(pressedKeys);
            for (int i = 0; i < newCode.Length; i++)
            {
		int j = newCode[i];
                // A code counts as pressed when it was absent from last tick's set, and as
                // released when it is missing from this tick's set. Because codes depend on Shift,
                // holding D1 and then pressing Shift gives a release of '1' and a press of '!'.
                if (j!=0 && !oldState.Contains(j))
                {
                    onKeyPressed(j);
                }
            }
            for (int i = 0; i < oldState.Length; i++)
            {
		int j = oldState[i];
                if (j!=0 && !newCode.Contains(j))
                {
                    onKeyReleased(j);
                }
            }
            // Stored for the next tick's comparison.
            oldState = newCode;
        }

        protected override void Update(GameTime gameTime)
        {
            // Game logic runs before input is read, so callbacks raised this tick are seen by
            // update() on the next tick.
            update();
            UpdateInput();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // All drawing by paint goes to the one Surface between Begin and End.
            Surface.Begin();
            paint(Surface);
            Surface.End();
            
            base.Draw(gameTime);
        }
        /// <summary>
        /// Picks the zoom level from the real viewport size by testing 4, then 3, then 2, each on
        /// sizes already divided by the earlier steps. A later match overwrites an earlier one;
        /// with no match, zoomLevel keeps its current value, which is 1 from its initializer.
        /// </summary>
        private void checkZoomLevel(int width, int height)
        {
            int heldw, heldh;
            if (width >= 1280 && height >= 960)
            {
                heldw = width / 4;
                heldh = height / 4;
                lib.mGraphics.zoomLevel = 4;
            }
            else
            {
                heldw = width;
                heldh = height;
            }

            if (heldw >= 720 && heldh >= 960)
            {
                height = heldw / 3;
                width = heldh / 3;
                lib.mGraphics.zoomLevel = 3;
            }
            else
            {
                // From here, height holds the width-based value and width holds the height-based
                // one; the zoom-2 test accepts either orientation.
                height = heldw;
                width = heldh;
                // 1024x768 traces as: not at least 1280x960 and not 720 by 960, but 1024 >= 960
                // and 768 >= 720, so 341 and 256 remain and zoom is 3; neither later test matches,
                // so 3 stays.
                if (heldw >= 960 && heldh >= 720)
                {
                    height = heldw / 3;
                    width = heldh / 3;
                    lib.mGraphics.zoomLevel = 3;
                }
            }
            // 640x480 arrives as 640 and 480: the first test fails on 480 > 600, but 640 > 600 and
            // 480 > 400 pass the second, so zoom is 2; 480x320 matches neither test and stays at
            // 1.
            if (height > 400 && width > 600) {
                height = height / 2;
                width = width / 2;
                lib.mGraphics.zoomLevel = 2;
            } else if (height > 600 && width > 400) {
                height = height / 2;
                width = width / 2;
                lib.mGraphics.zoomLevel = 2;
            }

        }
        /// <summary>
        /// Always true, so pointer input is reported as supported.
        /// </summary>
        public virtual bool hasPointerEvents()
        {
            return true;
        }
    }
}
