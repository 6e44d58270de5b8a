/*
 * Pairs an item with its price, seller and maxTime and startTime values; seller starts as an empty
 * string.
 */
namespace model
{
	public sealed class ItemShinWa
	{
		public Item item;
		public int price;
		public string seller = "";
		public int maxTime;
		public int startTime;
	}
}
