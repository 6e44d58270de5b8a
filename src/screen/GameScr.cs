/*
 * The game screen: the loaded map with its NPCs, the other characters, effects and the minimap.
 * The camera keeps the player in the middle of the view where the map allows; camX to width and
 * camY to height are the tiles in view (the ends excluded), bV2 and cmy the view's corner in world
 * pixels and bF2 half the view's width, which TileMap's shifting tiles turn around. q2 holds the
 * sprite sets, r2 the quest-marker animations by index, F() the NPC id of the current task.
 */
using javax.microedition.lcdui;
using lib;
using main;
using map;
using model;
using player;

namespace screen
{
    public class GameScr
    {
        private static GameScr me;
        public static int camX;
        public static int camY;
        public static int width;
        public static int height;
        public static int bV2;
        public static int bF2;
        public static int cmy;
        public static Image by_Renamed_Field;
        public static MyVT<GroupMem> groupMems = new MyVT<GroupMem>();
        public static MyVT<Char> npcVector = new MyVT<Char>();
        public static MyVT<Char> charVector = new MyVT<Char>();
        public static MyVT<PickupEffect> fs2 = new MyVT<PickupEffect>();
        public static MyVT<HomingShot> ac2 = new MyVT<HomingShot>();
        public static OptionSlots[] q2;
        public static QuestMarker[] r2;
        public static sbyte taskNpcId = -1;

        public static GameScr gI()
        {
            if (me == null)
            {
                me = new GameScr();
                by_Renamed_Field = CCanvas.loadImage("/t/frame.png");
            }
            return me;
        }

        public static sbyte F()
        {
            return taskNpcId;
        }

        /// <summary>
        /// The character on the map with this database id, or null.
        /// </summary>
        public static Char get(int dbId)
        {
            for (int i = 0; i < charVector.size(); i++)
            {
                if (charVector.elementAt(i).iddb == dbId)
                {
                    return charVector.elementAt(i);
                }
            }
            return null;
        }

        private static int Clamp(int v, int max)
        {
            return System.Math.Max(0, System.Math.Min(v, max));
        }

        public void update()
        {
            if (TileMap.TileFlags == null)
            {
                return;
            }
            Char c = Char.myChar();
            bF2 = CCanvas.d2 / 2;
            bV2 = Clamp(c.x - CCanvas.d2 / 2, TileMap.rWidth - CCanvas.d2);
            cmy = Clamp(c.y - CCanvas.e2 / 2, TileMap.rHeight - CCanvas.e2);
            camX = bV2 / TileMap.tileScale;
            camY = cmy / TileMap.tileScale;
            width = System.Math.Min(TileMap.width, (bV2 + CCanvas.d2) / TileMap.tileScale + 1);
            height = System.Math.Min(TileMap.height, (cmy + CCanvas.e2) / TileMap.tileScale + 1);
            TileMap.UpdateViewport();
            TileMap.SmoothScroll();
            TileMap.PlayAmbientMusic();
            for (int i = 0; i < npcVector.size(); i++)
            {
                npcVector.elementAt(i).update();
            }
            for (int i = 0; i < fs2.size(); i++)
            {
                fs2.elementAt(i).Update();
            }
            for (int i = 0; i < ac2.size(); i++)
            {
                ac2.elementAt(i).Update();
            }
        }

        public void paint(mGraphics g)
        {
            if (TileMap.TileFlags == null)
            {
                return;
            }
            g.translate(-bV2, -cmy);
            TileMap.paint(g);
            for (int i = 0; i < npcVector.size(); i++)
            {
                npcVector.elementAt(i).paint(g);
            }
            for (int i = 0; i < fs2.size(); i++)
            {
                fs2.elementAt(i).Paint(g);
            }
            TileMap.PaintOverlay(g);
            CRes.resetTranslate(g);
            TileMap.SetMiniMapLayout(CCanvas.d2 - 86, 4, 80, 50);
            TileMap.paintMiniMap(g);
        }

        /// <summary>
        /// A press on an NPC's body selects it.
        /// </summary>
        public void pointerPressed(int x, int y)
        {
            x += bV2;
            y += cmy;
            for (int i = 0; i < npcVector.size(); i++)
            {
                Char npc = npcVector.elementAt(i);
                if (x >= npc.x - npc.aH2 && x <= npc.x + npc.aH2 && y >= npc.y - npc.aG2 && y <= npc.y)
                {
                    Char.myChar().actNPC = npc;
                }
            }
        }
    }
}
