/*
 * Holds a skill's shared data: id, name, maximum level, icon image and per-level Skill entries.
 */
namespace player
{
	public sealed class SkillInfo
	{
		public sbyte id;
		public string name;
		public int lvMax;
		public int useType;
		public int idBigImg;
		public string[] detail;
		public Skill[] skillCaps;	
	}
}
