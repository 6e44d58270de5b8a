/*
 * Holds one NPC type's id, display name, three sprite set indexes and control strings.
 */
namespace player
{
	public sealed class NPCInfo
	{
		public int id;
		public string name;
		public int SpriteSetC;
		public int SpriteSetD;
		public int SpriteSetE;
		public string[][] controlString;	
	}
}
