/*
 * Drives the game screen through the message handler the way a server message would. Each test
 * writes a payload, wraps its bytes as a received message and passes it to MessageHandler. It then
 * checks the static state of TileMap, GameScr, Char and the NPCs. Most tests call LoadMap first,
 * so they all start from one known map. The dialog test reads the client's replies from the
 * fixture's Peer socket. All of this state is static and shared, so the tests run together in the
 * "client" collection.
 */
using System.Reflection;
using lib;
using main;
using map;
using model;
using network;
using player;
using screen;
using Xunit;

namespace Client.Tests
{
    [Collection("client")]
    public class GameScreenTests
    {
        private ClientFixture f;

        public GameScreenTests(ClientFixture f)
        {
            this.f = f;
        }

        /// <summary>
        /// A received message with what write puts in its payload.
        /// </summary>
        private static Message Msg(int command, System.Action<MyDataOutputStream> write)
        {
            // The payload goes into a fresh outgoing message, and its bytes are copied into a
            // second message built from command and data, so the handler gets a message made from
            // raw bytes.
            Message m = new Message(command);
            write(m.writer());
            return new Message(command, m.getData());
        }

        private static void Handle(int command, System.Action<MyDataOutputStream> write)
        {
            MessageHandler.gI().onMessage(Msg(command, write));
        }

        /// <summary>
        /// Map 10, style 1, 100 by 3 tiles with ground (id 2) on the last row, the player at
        /// (1200, 48), character 1002 and one NPC of type 0.
        /// </summary>
        private static void LoadMap()
        {
            // Replaces the NPC template table with ids 5 and 9, which the quest test later passes
            // as task NPC ids.
            NPC.npcs = new NPCInfo[] { new NPCInfo { id = 5, name = "Elder" }, new NPCInfo { id = 9, name = "Master" } };
            Handle(4, w =>
            {
                w.writeShort(10);
                w.writeByte(1);
                w.writeShort(1200);
                w.writeShort(48);
                w.writeByte(1);
                w.writeInt(1002);
                w.writeShort(60);
                w.writeShort(48);
                w.writeByte(2);
                w.writeByte(0);
                w.writeShort(100);
                w.writeShort(48);
                w.writeByte(0);
                w.writeByte(1);
                w.writeShort(200);
                w.writeShort(48);
                w.writeByte(0);
                // For 100 by 3 tiles, 300 tile bytes follow row by row: 200 zero bytes for the
                // first two rows, then 100 bytes of id 2. So index 199 ends the second row and
                // index 250 lies in the ground row.
                w.writeByte(100);
                w.writeByte(3);
                w.write(new byte[200]);
                for (int i = 0; i < 100; i++)
                {
                    w.writeByte(2);
                }
            });
        }

        [Fact]
        public void MapMessageGivesTileFlagsAndMinimapScroll()
        {
            // A known earlier map id lets the test check that loading map 10 moves 22 into
            // preMapId.
            TileMap.mapID = 22;
            LoadMap();
            Assert.Equal(22, TileMap.preMapId);
            Assert.Equal(10, TileMap.mapID);
            Assert.Equal(0, TileMap.TileFlags[199]);
            // Ground tile 250 is expected to carry 2 combined with 4096, and empty tile 199 no
            // flags.
            Assert.Equal(2 | 4096, TileMap.TileFlags[250]);
            Assert.Equal(1002, GameScr.charVector[0].iddb);
            Assert.Equal(2, GameScr.npcVector.Count);
            // With an 80 by 50 minimap layout, one screen update is expected to leave scrollX at
            // 15. The field is not public, so it is read by reflection.
            TileMap.SetMiniMapLayout(0, 0, 80, 50);
            GameScr.gI().update();
            Assert.Equal(15, (int)typeof(TileMap).GetField("scrollX", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        /// <summary>
        /// Command 5 payload: quest id, step, name, detail, two lines, a zero byte, a zero short,
        /// then taskNpc.
        /// </summary>
        private static void Quest(int id, int step, int taskNpc)
        {
            Handle(5, w =>
            {
                w.writeShort(id);
                w.writeByte(step);
                w.writeUTF("Quest");
                w.writeUTF("Detail");
                w.writeByte(2);
                w.writeUTF("One");
                w.writeUTF("Two");
                w.writeByte(0);
                w.writeShort(0);
                w.writeByte(taskNpc);
            });
        }

        [Fact]
        public void NpcMarkersFollowTheClassQuestsAndTheTaskNpc()
        {
            LoadMap();
            // Only slots 57 and 62 are filled, so Assert.Same shows which marker an NPC took.
            GameScr.questMarkers = new QuestMarker[63];
            GameScr.questMarkers[57] = new QuestMarker();
            GameScr.questMarkers[62] = new QuestMarker();
            Char me = Char.myChar();
            me.mInfo.clazzId = 1;
            Char elder = GameScr.npcVector[0], master = GameScr.npcVector[1];

            // Quest 9 at step 0 naming NPC 9 leaves npcVector[1] without a marker. Quest 10 at
            // step 1 then gives it marker 62 and gives npcVector[0] none.
            Quest(9, 0, 9);
            master.update();
            Assert.Null(master.questMarker);
            Quest(10, 1, -1);
            master.update();
            elder.update();
            Assert.Same(GameScr.questMarkers[62], master.questMarker);
            Assert.Null(elder.questMarker);
            // With no main quest and the NPCs reset, the next update is expected to pick marker
            // 57.
            me.mainNV = null;
            NPC.ResetAll();
            master.update();
            Assert.Same(GameScr.questMarkers[57], master.questMarker);

            // Quest 3 naming NPC 5 gives npcVector[0] marker 57 at step 0 and takes the marker
            // from npcVector[1]. At step 1 the first NPC shows 62, with markerFrame back at 0.
            Quest(3, 0, 5);
            elder.update();
            master.update();
            Assert.Same(GameScr.questMarkers[57], elder.questMarker);
            Assert.Null(master.questMarker);
            Quest(3, 1, 5);
            elder.update();
            Assert.Same(GameScr.questMarkers[62], elder.questMarker);
            Assert.Equal(0, elder.markerFrame);
        }

        [Fact]
        public void PartyBindsMembersThroughTheMap()
        {
            LoadMap();
            // Id 1001 makes the first member the player. 1002 is the character LoadMap placed, and
            // 1003 is on no map, so its member stays unbound.
            Char.myChar().iddb = 1001;
            Handle(6, w =>
            {
                w.writeByte(3);
                foreach (int id in new[] { 1001, 1002, 1003 })
                {
                    w.writeInt(id);
                    w.writeByte(1);
                    w.writeUTF("M" + id);
                    w.writeBoolean(false);
                }
            });
            Assert.Same(Char.myChar(), GameScr.groupMems[0].chaz);
            Assert.Same(GameScr.get(1002), GameScr.groupMems[1].chaz);
            Assert.NotNull(GameScr.groupMems[1].chaz);
            Assert.Null(GameScr.groupMems[2].chaz);
        }

        [Fact]
        public void PressOnAnNpcSelectsIt()
        {
            LoadMap();
            // After an update, subtracting cmx and cmy turns the NPC's map position into screen
            // coordinates for the press, 5 pixels above its y.
            GameScr.gI().update();
            Char master = GameScr.npcVector[1];
            GameScr.gI().pointerPressed(master.x - GameScr.cmx, master.y - 5 - GameScr.cmy);
            Assert.Same(master, Char.myChar().actNPC);
        }

        private static void Keys(params int[] codes)
        {
            foreach (int code in codes)
            {
                CCanvas.currentDialog.HandleKey(code);
                CCanvas.currentDialog.Update();
            }
        }

        [Fact]
        public void DialogAnswersReachTheSession()
        {
            // The five-second timeout makes a missing reply fail the read instead of blocking the
            // run.
            MyDataInputStream server = new MyDataInputStream(f.Peer.GetStream());
            f.Peer.ReceiveTimeout = 5000;
            // Command 7 opens a dialog. After the keys, the test expects it closed and a frame of
            // command 7 holding an int and then "hi".
            Handle(7, w =>
            {
                w.writeUTF("Say");
                w.writeInt(0);
            });
            Keys('h', 'x', 19, 'i', -5);
            Assert.Null(CCanvas.currentDialog);
            Assert.Equal(7, server.readByte());
            server.readInt();
            Assert.Equal("hi", server.readUTF());

            // Command 8 opens a dialog built from three strings and two ints. Its reply carries an
            // int and two strings, expected as "ae" and then "d".
            Handle(8, w =>
            {
                w.writeUTF("Letter");
                w.writeUTF("To");
                w.writeUTF("Text");
                w.writeInt(0);
                w.writeInt(0);
            });
            Keys('a', -2, 'b', 'c', -7, 'd', -1, 'e', -5);
            Assert.Null(CCanvas.currentDialog);
            Assert.Equal(8, server.readByte());
            server.readInt();
            Assert.Equal("ae", server.readUTF());
            Assert.Equal("d", server.readUTF());

            Handle(7, w =>
            {
                w.writeUTF("Say");
                w.writeInt(0);
            });
            // Only the closing of this second dialog is checked; nothing is read from the socket
            // for it.
            Keys(-6);
            Assert.Null(CCanvas.currentDialog);
        }
    }
}
