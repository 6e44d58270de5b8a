/*
 * The game screen: the loaded map with its NPCs, the other characters, effects and the minimap.
 * The camera keeps the player in the middle of the view where the map allows; camX to camXEnd and
 * camY to camYEnd are the tiles in view (the ends excluded), cmx and cmy the view's corner in world
 * pixels and halfWidth half the view's width, which TileMap's shifting tiles turn around. spriteSets
 * holds the sprite sets, questMarkers the quest-marker animations by index, getTaskNpcId() the NPC
 * id of the current task.
 */
using System.Collections.Generic;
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
        public static int camXEnd;
        public static int camYEnd;
        public static int cmx;
        public static int halfWidth;
        public static int cmy;
        public static Image miniMapFrame;
        public static List<GroupMem> groupMems = new List<GroupMem>();
        public static List<Char> npcVector = new List<Char>();
        public static List<Char> charVector = new List<Char>();
        public static List<PickupEffect> pickupEffects = new List<PickupEffect>();
        public static List<HomingShot> homingShots = new List<HomingShot>();
        public static OptionSlots[] spriteSets;
        public static QuestMarker[] questMarkers;
        public static sbyte taskNpcId = -1;

        public static GameScr gI()
        {
            if (me == null)
            {
                me = new GameScr();
                miniMapFrame = CCanvas.loadImage("/t/frame.png");
            }
            return me;
        }

        public static sbyte getTaskNpcId()
        {
            return taskNpcId;
        }

        /// <summary>
        /// The character on the map with this database id, or null.
        /// </summary>
        public static Char get(int dbId)
        {
            for (int i = 0; i < charVector.Count; i++)
            {
                if (charVector[i].iddb == dbId)
                {
                    return charVector[i];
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
            halfWidth = CCanvas.width / 2;
            cmx = Clamp(c.x - CCanvas.width / 2, TileMap.rWidth - CCanvas.width);
            cmy = Clamp(c.y - CCanvas.height / 2, TileMap.rHeight - CCanvas.height);
            camX = cmx / TileMap.tileScale;
            camY = cmy / TileMap.tileScale;
            camXEnd = System.Math.Min(TileMap.width, (cmx + CCanvas.width) / TileMap.tileScale + 1);
            camYEnd = System.Math.Min(TileMap.height, (cmy + CCanvas.height) / TileMap.tileScale + 1);
            TileMap.UpdateViewport();
            TileMap.SmoothScroll();
            TileMap.PlayAmbientMusic();
            for (int i = 0; i < npcVector.Count; i++)
            {
                npcVector[i].update();
            }
            for (int i = 0; i < pickupEffects.Count; i++)
            {
                pickupEffects[i].Update();
            }
            for (int i = 0; i < homingShots.Count; i++)
            {
                homingShots[i].Update();
            }
        }

        public void paint(mGraphics g)
        {
            if (TileMap.TileFlags == null)
            {
                return;
            }
            g.translate(-cmx, -cmy);
            TileMap.paint(g);
            for (int i = 0; i < npcVector.Count; i++)
            {
                npcVector[i].paint(g);
            }
            for (int i = 0; i < pickupEffects.Count; i++)
            {
                pickupEffects[i].Paint(g);
            }
            TileMap.PaintOverlay(g);
            CRes.resetTranslate(g);
            TileMap.SetMiniMapLayout(CCanvas.width - 86, 4, 80, 50);
            TileMap.paintMiniMap(g);
        }

        /// <summary>
        /// A press on an NPC's body selects it.
        /// </summary>
        public void pointerPressed(int x, int y)
        {
            x += cmx;
            y += cmy;
            for (int i = 0; i < npcVector.Count; i++)
            {
                Char npc = npcVector[i];
                if (x >= npc.x - npc.halfWidth && x <= npc.x + npc.halfWidth && y >= npc.y - npc.height && y <= npc.y)
                {
                    Char.myChar().actNPC = npc;
                }
            }
        }
    }
}
