/*
 * Holds an option's id and its dx and dy offsets as small signed values.
 */
namespace model
{
	public sealed class ItemOption
	{
		public short id;
		public sbyte dx;
		public sbyte dy;
	}
}
