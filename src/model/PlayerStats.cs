/*
 * Holds a player's hit points, mana, combat values, experience, gold, level and points as plain
 * integers, and the class.
 */
namespace model
{
	public sealed class PlayerStats
	{
		public int hp;
		public int maxHp;
		public int mp;
		public int maxMp;
		public int attack;
		public int defense;
		public int speed;
		public int critical;
		public int dodge;
		public int exp;
		public int gold;
		public int level;
		public int points;
		public sbyte clazzId;
	}
}
