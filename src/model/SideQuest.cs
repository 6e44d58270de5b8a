/*
 * Stores a side quest's id, count, requirement, type text, note, boss id and map exactly as passed
 * to the constructor.
 */
namespace model
{
	public sealed class SideQuest
	{
		public sbyte id;
		public int num;
		public int requirement;
		public string typeString;
		public string note;
		public int bossID;
		public int map;
		public SideQuest(sbyte id, int num, int requirement, string type, string note, int bossID, int map)
		{
			this.id = id;
			this.num = num;
			this.requirement = requirement;
			this.typeString = type;
			this.note = note;
			this.bossID = bossID;
			this.map = map;
		}
	}
}
