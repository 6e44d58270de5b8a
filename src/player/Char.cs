/*
 * A character on the map: position x, y (feet), state, database id iddb, main quest id s, class in
 * mInfo, main quest mainNV and the NPC it has selected, actNPC. aG2 is its height, aH2 and aI2 the
 * half width and half height of its hit box; aM2 is its frame in t2 and moveLR 1 when it faces
 * right. An NPC keeps its quest marker in bv2 and the marker's frame in bu2. myChar() is the
 * player's own character.
 */
using lib;
using main;
using screen;

namespace player
{
    public class Char
    {
        private static Char me;

        /// <summary>
        /// Body frames: [frame][part: head, body, legs][slot in the part's sprite set, dx, height
        /// above the feet].
        /// </summary>
        public static int[][][] t2 = new int[][][]
        {
            new int[][] { new int[] { 0, 0, 34 }, new int[] { 0, 0, 22 }, new int[] { 0, 0, 10 } },
            new int[][] { new int[] { 0, 0, 33 }, new int[] { 0, 0, 21 }, new int[] { 0, 0, 10 } }
        };

        public int x;
        public int y;
        public int state;
        public int iddb;
        public int s;
        public model.PlayerStats mInfo = new model.PlayerStats();
        public model.Quest mainNV;
        public Char actNPC;
        public int aG2 = 40;
        public int aH2 = 12;
        public int aI2 = 20;
        public int aU2;
        public int aM2;
        public int moveLR = 1;
        public int bu2 = -1;
        public QuestMarker bv2;

        public static Char myChar()
        {
            return me ?? (me = new Char());
        }

        /// <summary>
        /// Steps through the body frames, one every ten ticks.
        /// </summary>
        public virtual void update()
        {
            aM2 = CCanvas.nRun / 10 % t2.Length;
        }

        public virtual void paint(mGraphics g)
        {
            g.setColor(0x3060C0);
            g.fillRect(x - aH2, y - aG2, aH2 * 2, aG2);
        }

        /// <summary>
        /// True when some of the character lies in the camera's view.
        /// </summary>
        public bool m2()
        {
            return x + aH2 >= GameScr.bV2 && x - aH2 <= GameScr.bV2 + CCanvas.d2 && y >= GameScr.cmy && y - aG2 <= GameScr.cmy + CCanvas.e2;
        }
    }
}
