/*
 * One client for the whole test run, started as Program.Main starts it but for a single frame:
 * CCanvas with no stored bounds, its device (SDL's offscreen driver when there is no display), its
 * load, and its session, which the record "server" points at a listener of the tests on this
 * machine. Peer is the listener's end of the session's connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    public sealed class ClientFixture : IDisposable
    {
        public CCanvas Canvas;
        public TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        public TcpClient Peer;
        private System.Threading.Tasks.Task<TcpClient> next;

        public ClientFixture()
        {
            string rms = Path.Combine(AppContext.BaseDirectory, "rms");
            Directory.CreateDirectory(rms);
            File.Delete(Path.Combine(rms, "bounds"));
            Listener.Start();
            File.WriteAllText(Path.Combine(rms, "server"), "127.0.0.1:" + ((IPEndPoint)Listener.LocalEndpoint).Port);
            Canvas = new CCanvas();
            Canvas.RunOneFrame();
            Peer = Accept();
        }

        /// <summary>
        /// The session's next connection, or null when none comes within the time given.
        /// </summary>
        public TcpClient Accept(int ms = 5000)
        {
            next = next ?? Listener.AcceptTcpClientAsync();
            if (!next.Wait(ms))
            {
                return null;
            }
            TcpClient c = next.Result;
            next = null;
            return c;
        }

        public void Dispose()
        {
            Listener.Stop();
        }
    }

    [CollectionDefinition("client")]
    public class ClientCollection : ICollectionFixture<ClientFixture>
    {
    }
}
