/*
 * Stores an item template's fields exactly as passed; gtinh takes the gender argument and congdon
 * the stackable one. IsEquipable covers categories 0 to 15 and IsFashion covers 23 to 25, both
 * inclusive.
 */
namespace model
{
	public sealed class ItemInfo
	{
		public short index;
		public sbyte category;
		public sbyte gtinh;
		public string name;
		public string detail;
		public sbyte lvRequire;
		public short idBigImg;
		public short weight;
		public bool congdon;
		public bool IsEquipable
		{
			get
			{
				return this.category >= 0 && this.category <= 15;
			}
		}
		public bool IsFashion
		{
			get
			{
				return this.category >= 23 && this.category <= 25;
			}
		}
		public ItemInfo(short index, sbyte category, sbyte gender, string name, string detail, sbyte lvRequire, short idBigImg, short weight, bool stackable)
		{
			this.index = index;
			this.category = category;
			this.gtinh = gender;
			this.name = name;
			this.detail = detail;
			this.lvRequire = lvRequire;
			this.idBigImg = idBigImg;
			this.weight = weight;
			this.congdon = stackable;
		}
	}
}
