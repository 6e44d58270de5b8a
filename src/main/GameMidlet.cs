/*
 * Holds the client's static startup state: parallel server tables indexed by server slot,
 * connection settings, and the agent and provider values. initGame reads the agent and provider
 * values from bundled text resources, then hands the session its message handler. exit tears the
 * MIDlet down.
 */
using System;
using lib;
using network;
using javax.microedition.lcdui;
namespace main
{
	public class GameMidlet:javax.microedition.midlet.MIDlet
	{
		public GameMidlet()
		{
		}
		
		/// <summary>
		/// The four arrays are parallel: index n of ipsArray, portsArray, ServerTypes and
		/// ServerGroups describes the same server, so entries must be added or removed in all four
		/// together.
		/// </summary>
		public static string[] ipsArray = new string[]{"203.0.113.1", "203.0.113.2", "203.0.113.3", "203.0.113.3", "203.0.113.4", "203.0.113.5", "203.0.113.1", "203.0.113.6"};
		public static int[] portsArray = new int[]{14444, 14444, 14444, 14444, 14444, 14444, 14444, 14444};
		public static sbyte[] ServerTypes = new sbyte[]{0, 0, 0, 1, 0, 0, 0, 0};
		public static int[] ServerGroups = new int[]{0, 1, 2, 3, 4, 5, 0, 0};
		public static sbyte ConnectionMode = 1;
		public static sbyte ServerSlot = 0;
		public static int DefaultPort = 14444;
		public static string LastError = "";
		public static sbyte ProviderId = 0;
		public static sbyte Language = 0;
		public static bool IsDebug = false;
		public static string AgentName;
		public static GameMidlet Instance;
		public static void initGame()
		{
		    // Instance is created here, so it is null until initGame runs.
		    Instance = new GameMidlet();
			model = "";
			AgentName = GameMidlet.readFile("agent.txt");
			// provider.txt must hold a whole number from -128 to 127; SByte.Parse throws on
			// anything else, including an empty result from readFile.
			ProviderId = System.SByte.Parse(readFile("provider.txt"));
			SupportClass.WriteLine("AGENT: " + AgentName + ", PROVIDER: " + ProviderId);
		    Session_ME.gI().MessageHandler = MessageHandler.gI();
		}

		public static string model = "";
		public static bool IsConnected = false;
		
		public void exit()
		{
		    CCanvas.isRunning = false;
		    System.GC.Collect();
		    notifyDestroyed();
		}
		
		private static string readFile(string name) {
		    // The first character is read before the try, so name must be non-empty; a leading
		    // slash is dropped before the resource lookup.
		    if (name[0] == '/') {
		        name = name.Substring(1);
		    }
		    try {
				using System.IO.Stream i = Rms.getResourceAsStream(name);
		        // Sizes the buffer to the bytes left between the current position and the end,
		        // then decodes them all as UTF-8.
		        byte[] b = new byte[(int)(i.Length - i.Position)];
				SupportClass.ReadInput(i, b, 0, b.Length);
				name = System.Text.Encoding.GetEncoding("UTF-8").GetString(b, 0, b.Length);
		    } catch (System.Exception throwable) {
		        SupportClass.WriteStackTrace(throwable);
		        name = "";
		    }
		    return name;
		}
		
		public static void DispatchText(string name) {
		    // Null and empty text are ignored; anything else goes to NinjaUtil.platformRequest.
		    if (name != null && !name.Equals("")) {
		        lib.NinjaUtil.platformRequest(name);
		    }
		}

		public static void SendMessageTo(string body, string addr) {
		}
	}
}
