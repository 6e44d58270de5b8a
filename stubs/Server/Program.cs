/*
 * Stand-in for the game server, not the real one. A small TCP program that listens on 127.0.0.1 at
 * the port given (14444 when none), serves each client the world read from world.txt beside it and
 * answers what the client sends with notices made from the answer, asking the next question six
 * seconds later so that the notice shows first. Messages both ways are a command byte, a four-byte
 * length and the payload; numbers are big-endian and texts a two-byte length and UTF-8, as the
 * client's MyDataInputStream reads them.
 * To the client: 1 notice, 2 the player, 3 game data, 4 a map, 5 the main quest, 6 the party,
 * 7 a question with one field, 8 a question with two fields. From the client: 7 and 8, the answers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Server
{
    private static List<string[]> world;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 14444;
        world = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "world.txt"))
            .Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('|')).ToList();
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Stand-in server listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private sealed class Msg
    {
        public int Command;
        public MemoryStream Data = new MemoryStream();

        public Msg(int command)
        {
            Command = command;
        }

        public Msg B(int v)
        {
            Data.WriteByte((byte)v);
            return this;
        }

        public Msg S(int v)
        {
            return B(v >> 8).B(v);
        }

        public Msg I(int v)
        {
            return S(v >> 16).S(v);
        }

        public Msg U(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            S(b.Length);
            Data.Write(b);
            return this;
        }
    }

    private static IEnumerable<string[]> Records(string kind)
    {
        return world.Where(r => r[0] == kind);
    }

    private static int N(string s)
    {
        return int.Parse(s.Trim());
    }

    private static void Send(Stream s, Msg m)
    {
        byte[] d = m.Data.ToArray();
        s.Write(new byte[] { (byte)m.Command, (byte)(d.Length >> 24), (byte)(d.Length >> 16), (byte)(d.Length >> 8), (byte)d.Length });
        s.Write(d);
    }

    private static void Serve(TcpClient client)
    {
        Console.WriteLine("Client connected");
        try
        {
            using (client)
            {
                Stream s = client.GetStream();
                string[] me = Records("me").First();
                Send(s, new Msg(2).I(N(me[1])).B(N(me[2])));
                Send(s, GameData());
                Send(s, Map(Records("map").First()[1]));
                string[] q = Records("quest").First();
                Msg quest = new Msg(5).S(N(q[1])).B(N(q[2])).U(q[3]).U(q[4]);
                string[] steps = q[5].Split(';');
                quest.B(steps.Length);
                foreach (string step in steps)
                {
                    quest.U(step);
                }
                string[] require = q[6].Split(';');
                quest.B(require.Length);
                foreach (string r in require)
                {
                    quest.S(N(r));
                }
                Send(s, quest.S(N(q[7])).B(N(q[8])));
                Msg party = new Msg(6).B(Records("party").Count());
                foreach (string[] p in Records("party"))
                {
                    party.I(N(p[1])).B(N(p[2])).U(p[3]).B(N(p[4]));
                }
                Send(s, party);
                foreach (string[] n in Records("notice"))
                {
                    Msg notice = new Msg(1).U(n[1]);
                    Send(s, n.Length > 2 ? notice.S(N(n[2])) : notice);
                }
                string[] ask = Records("ask").First();
                string[] ask2 = Records("ask2").First();
                Msg question = new Msg(7).U(ask[1]).I(N(ask[2]));
                Msg question2 = new Msg(8).U(ask2[1]).U(ask2[2]).U(ask2[3]).I(N(ask2[4])).I(N(ask2[5]));
                Send(s, question);
                while (true)
                {
                    int command = s.ReadByte();
                    if (command < 0)
                    {
                        break;
                    }
                    byte[] head = new byte[4];
                    s.ReadExactly(head);
                    byte[] body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
                    s.ReadExactly(body);
                    Console.WriteLine("Client sent message " + command);
                    int at = 0;
                    if (command == 7)
                    {
                        string text = Text(body, ref at);
                        Send(s, new Msg(1).U(text.Length == 0 ? "Your answer was empty" : "You said: " + text));
                        if (Records("map").Any(m => m[1] == text.Trim()))
                        {
                            Send(s, Map(text.Trim()));
                        }
                        Thread.Sleep(6000);
                        Send(s, question2);
                    }
                    else if (command == 8)
                    {
                        string to = Text(body, ref at);
                        string text = Text(body, ref at);
                        Send(s, new Msg(1).U(to.Length + text.Length == 0 ? "Your answer was empty"
                            : "Letter " + ask2[2] + ": " + (to.Length == 0 ? "(empty)" : to) + ", " + ask2[3] + ": " + (text.Length == 0 ? "(empty)" : text)));
                        Thread.Sleep(6000);
                        Send(s, question);
                    }
                }
            }
        }
        catch (IOException e)
        {
            Console.WriteLine("Client lost: " + e.Message);
        }
        Console.WriteLine("Client disconnected");
    }

    private static string Text(byte[] body, ref int at)
    {
        int len = body[at] << 8 | body[at + 1];
        string text = Encoding.UTF8.GetString(body, at + 2, len);
        at += 2 + len;
        return text;
    }

    /// <summary>
    /// Sprite sets (each padded to the slot count of its type), NPC types and quest markers.
    /// </summary>
    private static Msg GameData()
    {
        int[] slotsOfType = { 8, 18, 10, 2 };
        Msg m = new Msg(3).B(Records("set").Count());
        foreach (string[] set in Records("set"))
        {
            m.B(N(set[1]));
            for (int i = 0; i < slotsOfType[N(set[1])]; i++)
            {
                string[] slot = (i + 2 < set.Length ? set[i + 2] : "0,0,0").Split(',');
                m.S(N(slot[0])).B(N(slot[1])).B(N(slot[2]));
            }
        }
        m.B(Records("npctype").Count());
        foreach (string[] t in Records("npctype"))
        {
            m.B(N(t[1])).U(t[2]).B(N(t[3])).B(N(t[4])).B(N(t[5]));
        }
        m.B(Records("marker").Max(r => N(r[1])) + 1).B(Records("marker").Count());
        foreach (string[] marker in Records("marker"))
        {
            m.B(N(marker[1])).B(marker.Length - 2);
            foreach (string frame in marker.Skip(2))
            {
                string[] f = frame.Split(',');
                m.S(N(f[0])).B(N(f[1])).B(N(f[2]));
            }
        }
        return m;
    }

    /// <summary>
    /// The map with this id and the records under it, up to the next map.
    /// </summary>
    private static Msg Map(string id)
    {
        List<string[]> part = world.SkipWhile(r => r[0] != "map" || r[1] != id).TakeWhile((r, i) => i == 0 || r[0] != "map").ToList();
        string[] map = part[0];
        Msg m = new Msg(4).S(N(map[1])).B(N(map[2])).S(N(map[3])).S(N(map[4]));
        List<string[]> chars = part.Where(r => r[0] == "char").ToList();
        m.B(chars.Count);
        foreach (string[] c in chars)
        {
            m.I(N(c[1])).S(N(c[2])).S(N(c[3]));
        }
        List<string[]> npcs = part.Where(r => r[0] == "npc").ToList();
        m.B(npcs.Count);
        foreach (string[] n in npcs)
        {
            m.B(N(n[1])).S(N(n[2])).S(N(n[3])).B(N(n[4]));
        }
        List<int[]> rows = part.Where(r => r[0] == "row").Select(r => r[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(N).ToArray()).ToList();
        if (rows.Count > 0)
        {
            m.B(rows[0].Length).B(rows.Count);
            foreach (int tile in rows.SelectMany(r => r))
            {
                m.B(tile);
            }
        }
        return m;
    }
}
