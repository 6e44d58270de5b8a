/*
 * Applies the server's messages to the game, one case per command:
 * 1 notice: text, then hold ticks when present;
 * 2 the player's character: id, class;
 * 3 game data: sprite sets, NPC types, quest-marker animations;
 * 4 a map: id, tile style, the player's x and y, the other characters, the NPCs, then the layout
 *   bytes when present, else the bundled layout;
 * 5 the main quest and the NPC id of its current task;
 * 6 the party;
 * 7 a question with one field; 8 a question with two fields.
 * A message that fails to parse is logged and dropped.
 */
using lib;
using main;
using map;
using model;
using player;
using screen;

namespace network
{
    /// <summary>
    /// Keeps no state of its own. Each case writes into static fields of other classes or into the
    /// player's Char, so what a message sets stays until a later message replaces it.
    /// </summary>
    public class MessageHandler
    {
        private static MessageHandler me;

        /// <summary>
        /// Created on first call and shared after that. Session_ME.update calls onMessage on the
        /// game's thread, one queued message at a time.
        /// </summary>
        public static MessageHandler gI()
        {
            return me ?? (me = new MessageHandler());
        }

        /// <summary>
        /// Reads the payload strictly in the order the server wrote it, so a field read out of
        /// order shifts every later read. Any exception, including reading past the end of the
        /// payload, goes to the catch, and fields assigned before the failure keep their new
        /// values.
        /// </summary>
        public void onMessage(Message msg)
        {
            // Only the two-argument Message constructor sets the reader. A message built for
            // sending has none, so the first read throws and the catch logs it.
            MyDataInputStream ds = msg.reader();
            try
            {
                // A command with no case matches nothing, so its payload is ignored without a log.
                switch (msg.command)
                {
                case 1:
                {
                    string text = ds.readUTF();
                    // Bytes left after the text mean a two-byte hold count follows, and the notice
                    // is shown in bold red. A payload that ends after the text takes the plain
                    // Push.
                    if (ds.available() > 0)
                    {
                        NoticeBoard.PushStyled(text, ds.readShort(), mFont.TahomaBoldRed);
                    }
                    else
                    {
                        NoticeBoard.Push(text);
                    }
                    break;
                }
                case 2:
                    // myChar() creates the player's Char on first use, so this works before any
                    // map has loaded.
                    Char.myChar().iddb = ds.readInt();
                    Char.myChar().mInfo.clazzId = ds.readByte();
                    break;
                case 3:
                    // Every count here is one unsigned byte, so it runs from 0 to 255. The new
                    // array replaces the old one, which drops all earlier sets.
                    GameScr.spriteSets = new OptionSlots[ds.readUnsignedByte()];
                    for (int i = 0; i < GameScr.spriteSets.Length; i++)
                    {
                        // The constructor sizes slots from this type byte. The inner loop then
                        // reads exactly that many five-byte slots (short id, byte dx, byte dy), so
                        // the server must send as many as the type defines.
                        GameScr.spriteSets[i] = new OptionSlots(ds.readByte());
                        for (int j = 0; j < GameScr.spriteSets[i].slots.Length; j++)
                        {
                            GameScr.spriteSets[i].slots[j] = new ItemOption { id = ds.readShort(), dx = ds.readByte(), dy = ds.readByte() };
                        }
                    }
                    NPC.npcs = new NPCInfo[ds.readUnsignedByte()];
                    for (int i = 0; i < NPC.npcs.Length; i++)
                    {
                        NPC.npcs[i] = new NPCInfo { id = ds.readByte(), name = ds.readUTF(), SpriteSetC = ds.readUnsignedByte(), SpriteSetE = ds.readUnsignedByte(), SpriteSetD = ds.readUnsignedByte() };
                    }
                    // The array size and the number of markers sent are separate counts. Each
                    // marker brings its own index, so unsent indexes stay null. With a size of 4
                    // and markers 0 and 3, slots 1 and 2 stay null. An index of 4 or more throws,
                    // which leaves the game data half loaded.
                    GameScr.questMarkers = new QuestMarker[ds.readUnsignedByte()];
                    for (int n = ds.readUnsignedByte(); n > 0; n--)
                    {
                        QuestMarker marker = GameScr.questMarkers[ds.readUnsignedByte()] = new QuestMarker();
                        marker.frames = new QuestMarkerFrame[ds.readUnsignedByte()];
                        for (int j = 0; j < marker.frames.Length; j++)
                        {
                            marker.frames[j] = new QuestMarkerFrame { imageId = ds.readShort(), dx = ds.readByte(), dy = ds.readByte() };
                        }
                    }
                    break;
                case 4:
                {
                    // The old id is saved before it is overwritten, so the map just left stays
                    // known.
                    TileMap.preMapId = TileMap.mapID;
                    TileMap.mapID = ds.readShort();
                    TileMap.TileStyle = ds.readByte();
                    Char.myChar().x = ds.readShort();
                    Char.myChar().y = ds.readShort();
                    // The selection is cleared because the previous map's NPCs are discarded
                    // below.
                    Char.myChar().actNPC = null;
                    GameScr.charVector.Clear();
                    for (int n = ds.readUnsignedByte(); n > 0; n--)
                    {
                        GameScr.charVector.Add(new Char { iddb = ds.readInt(), x = ds.readShort(), y = ds.readShort() });
                    }
                    GameScr.npcVector.Clear();
                    // n counts upward because it is passed as the NPC's position in this map's
                    // list.
                    for (int n = 0, count = ds.readUnsignedByte(); n < count; n++)
                    {
                        // These three values are read into locals first. C# evaluates arguments
                        // left to right, so reading them inside the call would take the byte that
                        // follows y before x and y, which breaks the wire order (info, x, y,
                        // byte).
                        int info = ds.readUnsignedByte();
                        int x = ds.readShort();
                        int y = ds.readShort();
                        GameScr.npcVector.Add(new NPC(n, ds.readByte(), x, y, info));
                    }
                    // Anything left after the NPCs is the layout. An empty remainder loads the
                    // bundled layout for mapID instead.
                    if (ds.available() > 0)
                    {
                        TileMap.loadMap(ds);
                    }
                    else
                    {
                        TileMap.loadMap();
                    }
                    // These run after whichever loadMap ran, so they act on the new map and on the
                    // tile style read above.
                    TileMap.BuildTileFlags(TileMap.TileStyle);
                    TileMap.RefreshTileSheets();
                    TileMap.PlayMapMusic();
                    GroupMem.RefreshCharacters();
                    break;
                }
                case 5:
                {
                    // Stored first because the Quest constructor below takes it back cast to
                    // short.
                    Char.myChar().questId = ds.readShort();
                    sbyte step = ds.readByte();
                    string name = ds.readUTF();
                    string detail = ds.readUTF();
                    string[] steps = new string[ds.readUnsignedByte()];
                    for (int i = 0; i < steps.Length; i++)
                    {
                        steps[i] = ds.readUTF();
                    }
                    short[] require = new short[ds.readUnsignedByte()];
                    for (int i = 0; i < require.Length; i++)
                    {
                        require[i] = ds.readShort();
                    }
                    // The last short is read in this argument list, after the step and requirement
                    // arrays and before the task's NPC id byte.
                    Char.myChar().mainNV = new Quest((short)Char.myChar().questId, step, name, detail, steps, require, ds.readShort());
                    GameScr.taskNpcId = ds.readByte();
                    // Called only after taskNpcId holds the new value.
                    NPC.ResetAll();
                    break;
                }
                case 6:
                    // The party is replaced, not merged. Each member is an int, a byte, a UTF text
                    // and a boolean, in the order of the arguments.
                    GameScr.groupMems.Clear();
                    for (int n = ds.readUnsignedByte(); n > 0; n--)
                    {
                        GameScr.groupMems.Add(new GroupMem(ds.readInt(), ds.readByte(), ds.readUTF(), ds.readBoolean()));
                    }
                    break;
                case 7:
                {
                    string text = ds.readUTF();
                    // The trailing int is read only after the text and goes to Open. Choosing OK
                    // passes id 8883 to the canvas.
                    new ConfirmDialog().Open(text, new Command(CString.ok, CCanvas.gI(), 8883, null), ds.readInt());
                    break;
                }
                case 8:
                {
                    string text = ds.readUTF();
                    TextInputDialog dialog = new TextInputDialog();
                    // Reads two field captions left to right, then two ints for OpenWithText.
                    // Close reaches the canvas as 8882 and OK as 8884.
                    dialog.LayoutFields(ds.readUTF(), ds.readUTF());
                    dialog.OpenWithText(text, new Command(CString.close, CCanvas.gI(), 8882, null), new Command(CString.ok, CCanvas.gI(), 8884, null), ds.readInt(), ds.readInt());
                    break;
                }
                }
            }
            catch (System.Exception e)
            {
                // Only the command number and the stack trace are logged. The rest of the message
                // is dropped, and later messages are still handled.
                SupportClass.WriteLine("Bad message " + msg.command);
                SupportClass.WriteStackTrace(e);
            }
        }
    }
}
