/*
 * Holds an option's id, rate and kind as small signed values.
 */
namespace model
{
	public sealed class ItemOption
	{
		public short id;
		public sbyte rate;
		public sbyte kind;
	}
}
