/*
 * The connection to the game server. connect starts a thread that connects with mSocket to the
 * server of GameMidlet.ServerSlot and reads whole messages (command byte, four-byte length,
 * payload) into a queue, which update hands to the MessageHandler on the game's thread. The record
 * "server" (host:port) replaces the slot's address; without it the client connects to the slot's
 * address in GameMidlet.ipsArray at its port in GameMidlet.portsArray. When the connection fails or
 * ends and reconnect is set, the thread waits three seconds, or until notifyWaitReConn, and
 * connects again; once reconnect is cleared it gives up. close ends the socket and the thread.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using lib;
using main;

namespace network
{
    public class Session_ME
    {
        private static Session_ME me;
        public static bool reconnect = true;
        private static object waitLock = new object();
        public MessageHandler MessageHandler;
        private mSocket sc;
        private volatile bool closed;
        private ConcurrentQueue<Message> received = new ConcurrentQueue<Message>();

        public static Session_ME gI()
        {
            return me ?? (me = new Session_ME());
        }

        public static void notifyWaitReConn()
        {
            lock (waitLock)
            {
                Monitor.PulseAll(waitLock);
            }
        }

        public void connect()
        {
            closed = false;
            new Thread(run) { IsBackground = true }.Start();
        }

        private void run()
        {
            string server = Rms.loadRMSString("server") ?? GameMidlet.ipsArray[GameMidlet.ServerSlot] + ":" + GameMidlet.portsArray[GameMidlet.ServerSlot];
            string host = server.Substring(0, server.LastIndexOf(':'));
            int port = int.Parse(server.Substring(server.LastIndexOf(':') + 1));
            while (!closed)
            {
                sc = new mSocket(host, port);
                if (sc.Client != null)
                {
                    GameMidlet.IsConnected = true;
                    GameMidlet.LastError = "";
                    CRes.println("Connected to " + server);
                    try
                    {
                        while (true)
                        {
                            sbyte command = sc.InputStream.readByte();
                            byte[] data = new byte[sc.InputStream.readInt()];
                            sc.InputStream.readFully(data);
                            received.Enqueue(new Message(command, data));
                        }
                    }
                    catch (Exception e)
                    {
                        GameMidlet.LastError = "Connection to " + server + " ended: " + e.Message;
                    }
                    GameMidlet.IsConnected = false;
                    sc.close();
                }
                else
                {
                    GameMidlet.LastError = "Cannot connect to " + server;
                }
                if (closed)
                {
                    break;
                }
                CRes.println(GameMidlet.LastError);
                lock (waitLock)
                {
                    if (reconnect)
                    {
                        Monitor.Wait(waitLock, 3000);
                    }
                }
                if (!reconnect)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Hands the messages received so far to the MessageHandler; runs on the game's thread.
        /// </summary>
        public void update()
        {
            Message m;
            while (received.TryDequeue(out m))
            {
                MessageHandler.onMessage(m);
            }
        }

        public void sendMessage(Message m)
        {
            mSocket s = sc;
            if (!GameMidlet.IsConnected)
            {
                return;
            }
            byte[] data = m.getData();
            lock (this)
            {
                s.OutputStream.writeByte(m.command);
                s.OutputStream.writeInt(data.Length);
                s.OutputStream.write(data);
                s.OutputStream.flush();
            }
        }

        public void close()
        {
            closed = true;
            if (GameMidlet.IsConnected)
            {
                sc.close();
            }
        }
    }
}
