/*
 * Holds one hit's index, display text and damage amount.
 */
namespace model
{
	public sealed class HitValue
	{
		public int index;
		public string text;
		public int damage;
	}
}
