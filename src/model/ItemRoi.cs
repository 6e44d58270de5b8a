/*
 * Tracks a dropped item's position and its per-tick steps, taking the item template from
 * ItemManager.
 */
namespace model
{
	public sealed class ItemRoi
	{
		public int x;
		public int y;
		public int startX;
		public int startY;
		public int addX;
		public int addY;
		public int itemId;
		public ItemInfo info;
		public sbyte state;
		public bool isNhat;
		public long timeNhat;
		public ItemRoi(short itemId, short templateId, int fromX, int fromY, int toX, int toY)
		{
			this.itemId = itemId;
			this.info = ItemManager.Get(templateId);
			this.x = fromX;
			this.y = fromY;
			this.startX = toX;
			this.startY = toY;
			// Shifting right by 2 gives a quarter of the gap, rounded down. For example, moving
			// from 100 to 140 gives 10, and from 100 to 59 gives -11.
			this.addX = toX - fromX >> 2;
			this.addY = 5;
			this.isNhat = false;
		}
		public ItemRoi(short itemId, short templateId, int posX, int posY)
		{
			this.itemId = itemId;
			this.info = ItemManager.Get(templateId);
			this.x = (this.startX = posX);
			this.y = (this.startY = posY);
			// A drop placed at rest starts in state 1.
			this.state = 1;
			this.isNhat = false;
		}
		public void Launch(int targetX, int targetY)
		{
			this.startX = targetX;
			this.startY = targetY;
			// Launch steps a quarter of the gap on each axis and moves the item to state 2.
			this.addX = targetX - this.x >> 2;
			this.addY = targetY - this.y >> 2;
			this.state = 2;
		}
	}
}
