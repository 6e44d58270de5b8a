/*
 * Holds a party member with a class image and a link, chaz, to the matching character. The first
 * constructor stores level and tag. The second stores dbId and the lock flag and resolves chaz.
 * RefreshCharacters and ClearCharacter walk GameScr.groupMems to rebind or drop those links.
 */
using System;
using player;
using screen;
namespace model
{
	public sealed class GroupMem
	{
		public int dbId;
		public int level;
		public short clazzImgID;
		public string name;
		public bool lockGr;
		public player.Char chaz;
		public int tag;
		public GroupMem(sbyte classId, int level, string name, int tag)
		{
			// classId 0 to 6 each pick an image id; any other value leaves clazzImgID at 0.
			switch (classId)
			{
			case 0:
				this.clazzImgID = 647;
				break;
			case 1:
				this.clazzImgID = 1182;
				break;
			case 2:
				this.clazzImgID = 1181;
				break;
			case 3:
				this.clazzImgID = 643;
				break;
			case 4:
				this.clazzImgID = 645;
				break;
			case 5:
				this.clazzImgID = 676;
				break;
			case 6:
				this.clazzImgID = 1119;
				break;
			}
			this.name = name;
			this.level = level;
			this.tag = tag;
		}
		public GroupMem(int dbId, sbyte classId, string name, bool locked)
		{
			this.dbId = dbId;
			this.lockGr = locked;
			switch (classId)
			{
			case 0:
				this.clazzImgID = 647;
				break;
			case 1:
				this.clazzImgID = 1182;
				break;
			case 2:
				this.clazzImgID = 1181;
				break;
			case 3:
				this.clazzImgID = 643;
				break;
			case 4:
				this.clazzImgID = 645;
				break;
			case 5:
				this.clazzImgID = 676;
				break;
			case 6:
				this.clazzImgID = 1119;
				break;
			}
			this.name = name;
			// The player's own entry binds to Char.myChar(); every other entry is looked up by
			// dbId through GameScr.get.
			this.chaz = ((dbId == player.Char.myChar().iddb) ? player.Char.myChar() : GameScr.@get(dbId));
		}
		public static void RefreshCharacters()
		{
			for (int i = 0; i < GameScr.groupMems.Count; i++)
			{
				GroupMem groupMem = GameScr.groupMems[i];
				// The player's own entry is skipped, so it stays bound to myChar.
				if (groupMem.dbId != player.Char.myChar().iddb)
				{
					groupMem.chaz = GameScr.@get(groupMem.dbId);
				}
			}
		}
		public static void ClearCharacter(int dbId)
		{
			for (int i = 0; i < GameScr.groupMems.Count; i++)
			{
				GroupMem groupMem = GameScr.groupMems[i];
				if (groupMem.dbId == dbId)
				{
					groupMem.chaz = null;
					// Stops at the first match, so only one entry with that dbId is cleared.
					break;
				}
			}
		}
	}
}
