/*
 * Allocates an empty array of ItemOption slots sized by type: 8, 18, 10 or 2 for types 0 to 3. Any
 * other type leaves slots null.
 */
namespace model
{
	public sealed class OptionSlots
	{
		public ItemOption[] slots;
		public OptionSlots(int type)
		{
			if (type == 0)
			{
				this.slots = new ItemOption[8];
			}
			if (type == 1)
			{
				this.slots = new ItemOption[18];
			}
			if (type == 2)
			{
				this.slots = new ItemOption[10];
			}
			if (type == 3)
			{
				this.slots = new ItemOption[2];
			}
		}
	}
}
