/*
 * Checks the network session against the fixture's listener: the message framing in both
 * directions, and when the session reconnects after a dropped connection. Each test leaves f.Peer
 * connected, because later tests reuse it.
 */
using System;
using System.Diagnostics;
using main;
using network;
using screen;
using Xunit;

namespace Client.Tests
{
    [Collection("client")]
    public class SessionTests
    {
        private ClientFixture f;

        public SessionTests(ClientFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void FramesMessagesBothWaysAndHandsANoticeToTheBoard()
        {
            Message m = new Message(7);
            m.writer().writeUTF("hi");
            Session_ME.gI().sendMessage(m);
            byte[] got = new byte[9];
            f.Peer.ReceiveTimeout = 5000;
            f.Peer.GetStream().ReadExactly(got);
            // Frame: command byte 7, a four-byte big-endian length of 4, then the payload. The
            // payload is the string's two-byte length 2 followed by "hi".
            Assert.Equal(new byte[] { 7, 0, 0, 0, 4, 0, 2, (byte)'h', (byte)'i' }, got);

            for (int i = 0; i < 10000 && !NoticeBoard.IsIdle(); i++)
            {
                NoticeBoard.Update();
            }
            // Command 1 with a seven-byte payload holding "Hello". The updates go on until the
            // notice board leaves idle or 5 s pass.
            f.Peer.GetStream().Write(new byte[] { 1, 0, 0, 0, 7, 0, 5, (byte)'H', (byte)'e', (byte)'l', (byte)'l', (byte)'o' });
            Stopwatch w = Stopwatch.StartNew();
            while (NoticeBoard.IsIdle() && w.ElapsedMilliseconds < 5000)
            {
                Session_ME.gI().update();
            }
            Assert.False(NoticeBoard.IsIdle());
        }

        [Fact]
        public void ReconnectsAfterADropUntilReconnectIsClearedOrTheWindowCloses()
        {
            f.Peer.Close();
            f.Peer = f.Accept();
            Assert.NotNull(f.Peer);

            Session_ME.reconnect = false;
            f.Peer.Close();
            Assert.Null(f.Accept(4000));
            Assert.StartsWith("Connection to 127.0.0.1:", GameMidlet.LastError);
            Session_ME.reconnect = true;
            Session_ME.gI().connect();
            f.Peer = f.Accept();

            // Closing the window ends the connection: the peer reads 0 bytes, and no new
            // connection comes.
            f.Canvas.exitHandler(null, EventArgs.Empty);
            f.Peer.ReceiveTimeout = 5000;
            Assert.Equal(0, f.Peer.GetStream().Read(new byte[1]));
            Assert.Null(f.Accept(4000));
            Assert.False(GameMidlet.IsConnected);
            Session_ME.reconnect = true;
            Session_ME.gI().connect();
            f.Peer = f.Accept();
        }
    }
}
