/*
 * A character on the map: position x, y (feet), state, database id iddb, main quest id questId,
 * class in mInfo, main quest mainNV and the NPC it has selected, actNPC. height is its height,
 * halfWidth and halfHeight the half width and half height of its hit box; frame is its frame in
 * bodyFrames and moveLR 1 when it faces right. An NPC keeps its quest marker in questMarker and the
 * marker's frame in markerFrame. myChar() is the player's own character.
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
        public static int[][][] bodyFrames = new int[][][]
        {
            new int[][] { new int[] { 0, 0, 34 }, new int[] { 0, 0, 22 }, new int[] { 0, 0, 10 } },
            new int[][] { new int[] { 0, 0, 33 }, new int[] { 0, 0, 21 }, new int[] { 0, 0, 10 } }
        };

        public int x;
        public int y;
        public int state;
        public int iddb;
        public int questId;
        public model.PlayerStats mInfo = new model.PlayerStats();
        public model.Quest mainNV;
        public Char actNPC;
        public int height = 40;
        public int halfWidth = 12;
        public int halfHeight = 20;
        public int aU2;
        public int frame;
        public int moveLR = 1;
        public int markerFrame = -1;
        public QuestMarker questMarker;

        public static Char myChar()
        {
            return me ?? (me = new Char());
        }

        /// <summary>
        /// Steps through the body frames, one every ten ticks.
        /// </summary>
        public virtual void update()
        {
            frame = CCanvas.nRun / 10 % bodyFrames.Length;
        }

        public virtual void paint(mGraphics g)
        {
            g.setColor(0x3060C0);
            g.fillRect(x - halfWidth, y - height, halfWidth * 2, height);
        }

        /// <summary>
        /// True when some of the character lies in the camera's view.
        /// </summary>
        public bool isInView()
        {
            return x + halfWidth >= GameScr.cmx && x - halfWidth <= GameScr.cmx + CCanvas.width && y >= GameScr.cmy && y - height <= GameScr.cmy + CCanvas.height;
        }
    }
}
