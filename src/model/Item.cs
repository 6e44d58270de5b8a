/*
 * Represents an inventory item: an ItemInfo template plus a list of options. mClone copies the
 * item with fresh option objects, and WithLevel relies on this to rescale option values for a new
 * level without touching the source item. The remaining methods classify the item by template
 * category or by kind, and format timeLeft either as a date or as a remaining-time text.
 */
using System.Collections.Generic;
using main;
namespace model
{
	public sealed class Item
	{
		public ItemInfo info;
		public List<ItemOptionValue> options;
		public int slot;
		public int index;
		public int numb;
		public long timeLeft;
		public bool mLock;
		public int property;
		public int level;
		public int buyXu;
		public int buyYen;
		public int muaLuong;
		public int sellYen;
		public int kind;
		public bool isMarked;
		public ItemAttachment attachment;
		public int extraValue;
		public javax.microedition.lcdui.Image img;
		public Item mClone()
		{
			Item item = new Item();
			item.info = this.info;
			// Each option is copied into a new ItemOptionValue with the same template and value, so
			// changing value on the clone leaves this item's options unchanged.
			if (this.options != null)
			{
				item.options = new List<ItemOptionValue>();
				for (int i = 0; i < this.options.Count; i++)
				{
					ItemOptionValue copy = new ItemOptionValue();
					copy.template = this.options[i].template;
					copy.value = this.options[i].value;
					item.options.Add(copy);
				}
			}
			item.slot = this.slot;
			item.index = this.index;
			item.numb = this.numb;
			item.timeLeft = this.timeLeft;
			item.mLock = this.mLock;
			item.property = this.property;
			item.level = this.level;
			item.buyXu = this.buyXu;
			item.buyYen = this.buyYen;
			item.muaLuong = this.muaLuong;
			item.sellYen = this.sellYen;
			item.kind = this.kind;
			item.isMarked = this.isMarked;
			return item;
		}
		public bool IsEquipable
		{
			get
			{
				// Categories 0 to 15 inclusive, the same rule as ItemInfo.IsEquipable.
				return this.info.category >= 0 && this.info.category <= 15;
			}
		}
		public Item WithLevel(int newLevel)
		{
			Item item = this.mClone();
			// The result is always marked locked, even when the level does not change.
			item.mLock = true;
			int delta;
			// delta can be negative, in which case option values go down.
			if ((delta = newLevel - item.level) == 0)
			{
				return item;
			}
			item.level = newLevel;
			if (item.options != null)
			{
				int j = 0;
				while (j < item.options.Count)
				{
					ItemOptionValue option = item.options[j];
					// The step per level depends on the option's template.index: 15 for 6–7; 10 for 8, 9
					// and 19; 5 for 10–15, 17, 18 and 20; 150 for 21–26; 3 for 16. Other options
					// are left unchanged. For example, going from level 2 to 5 adds 45 to index 6
					// and 450 to index 21.
					if (option.template.index == 6 || option.template.index == 7)
					{
						option.value += delta * 15;
					}
					else
					{
						if (option.template.index == 8 || option.template.index == 9 || option.template.index == 19)
						{
							option.value += delta * 10;
						}
						else
						{
							if (option.template.index == 10 || option.template.index == 11 || option.template.index == 12 || option.template.index == 13 || option.template.index == 14 || option.template.index == 15 || option.template.index == 17 || option.template.index == 18 || option.template.index == 20)
							{
								option.value += delta * 5;
							}
							else
							{
								if (option.template.index == 21 || option.template.index == 22 || option.template.index == 23 || option.template.index == 24 || option.template.index == 25 || option.template.index == 26)
								{
									option.value += delta * 150;
								}
								else
								{
									if (option.template.index == 16)
									{
										option.value += delta * 3;
									}
								}
							}
						}
					}
					j++;
				}
			}
			return item;
		}
		public bool IsCharm()
		{
			// Charms are categories 29 to 33 inclusive.
			return 29 <= this.info.category && this.info.category <= 33;
		}
		public string GetExpiryText()
		{
			// A time of zero or less returns CString.noExpiry.
			if (this.timeLeft <= 0L)
			{
				return CString.noExpiry;
			}
			SupportClass.CalendarClass calendar = new SupportClass.CalendarClass();
			// Here timeLeft is read as a point in time in milliseconds. One is added to the month
			// value, and the result is printed as day/month/year, then hour h minute'.
			calendar.SetTimeInMilliseconds(this.timeLeft);
			int hour = calendar.Get(11);
			int minute = calendar.Get(12);
			int day = calendar.Get(5);
			int month = calendar.Get(2) + 1;
			int year = calendar.Get(1);
			return string.Concat(new object[]
			{
				day,
				"/",
				month,
				"/",
				year,
				" ",
				hour,
				"h",
				minute,
				"'"
			});
		}
		public string GetTimeLeftText()
		{
			// timeLeft is converted from milliseconds to seconds, and the largest unit it fills is
			// chosen: 30 days, 7 days, 1 day, 1 hour or 1 minute. The whole count is printed with
			// that unit's CString text. For example, 90,000,000 ms is 90,000 s, which is at least
			// a day but under a week, giving "1 " plus CString.day.
			if (this.timeLeft > 0L)
			{
				if (this.timeLeft / 1000L < 2592000L)
				{
					if (this.timeLeft / 1000L < 604800L)
					{
						if (this.timeLeft / 1000L < 86400L)
						{
							if (this.timeLeft / 1000L < 3600L)
							{
								// Anything under a minute returns an empty string.
								if (this.timeLeft / 1000L < 60L)
								{
									return "";
								}
								return string.Concat(new object[]
								{
									this.timeLeft / 1000L / 60L,
									" ",
									CString.minute
								});
							}
							else
							{
								return string.Concat(new object[]
								{
									this.timeLeft / 1000L / 3600L,
									" ",
									CString.hour
								});
							}
						}
						else
						{
							return string.Concat(new object[]
							{
								this.timeLeft / 1000L / 86400L,
								" ",
								CString.day
							});
						}
					}
					else
					{
						return string.Concat(new object[]
						{
							this.timeLeft / 1000L / 604800L,
							" ",
							CString.week
						});
					}
				}
				else
				{
					return string.Concat(new object[]
					{
						this.timeLeft / 1000L / 2592000L,
						" ",
						CString.month
					});
				}
			}
			else
			{
				return CString.noExpiry;
			}
		}
		public void ClearExpiredTime()
		{
			// Charms keep their time; every other item has timeLeft set to zero.
			if (!this.IsCharm())
			{
				this.timeLeft = 0L;
			}
		}
		public bool IsMaterialType()
		{
			return this.kind == 5 || this.kind == 3 || this.kind == 4 || this.kind == 39;
		}
		public bool IsUsable()
		{
			// kind 34 counts as both a potion type and a stone type.
			return this.IsPotionType() || (this.IsPetType() || this.IsMountType() || this.IsNewType() || this.IsStoneType());
		}
		public bool IsPotionType()
		{
			return this.kind == 20 || this.kind == 21 || this.kind == 22 || this.kind == 23 || this.kind == 24 || this.kind == 25 || this.kind == 26 || this.kind == 27 || this.kind == 28 || this.kind == 29 || this.kind == 16 || this.kind == 17 || this.kind == 18 || this.kind == 19 || this.kind == 2 || this.kind == 6 || this.kind == 8 || this.kind == 34;
		}
		public bool IsCostumeType()
		{
			return this.kind == 7 || this.kind == 9;
		}
		public bool IsPetType()
		{
			return this.kind == 14;
		}
		public bool IsMountType()
		{
			return this.kind == 15;
		}
		public bool IsNewType()
		{
			return this.kind == 32;
		}
		public bool IsStoneType()
		{
			return this.kind == 34;
		}
		public bool IsLevelMatch()
		{
			// For example, lvRequire 25 gives tier 8, so only level 8 matches.
			return this.GetRequiredTier() == this.level;
		}
		public int GetRequiredTier()
		{
			// lvRequire 1–19 gives 4, 20–39 gives 8, 40–49 gives 12 and 50–59 gives 14. Anything
			// else, including 0 or a negative value, gives 16.
			if (this.info.lvRequire > 0 && this.info.lvRequire < 20)
			{
				return 4;
			}
			if (this.info.lvRequire >= 20 && this.info.lvRequire < 40)
			{
				return 8;
			}
			if (this.info.lvRequire >= 40 && this.info.lvRequire < 50)
			{
				return 12;
			}
			if (this.info.lvRequire >= 50 && this.info.lvRequire < 60)
			{
				return 14;
			}
			return 16;
		}
		public bool IsArmor()
		{
			return this.info.category == 0 || this.info.category == 2 || this.info.category == 4 || this.info.category == 6 || this.info.category == 8;
		}
		public bool IsWeaponSlot()
		{
			return this.info.category == 3 || this.info.category == 5 || this.info.category == 7 || this.info.category == 9;
		}
		public bool IsHatSlot()
		{
			return this.info.category == 1;
		}
		public bool isHaveOption(int k)
		{
			// Null options give false and null entries are skipped; an option matches when its
			// template.index equals k.
			if (this.options == null)
			{
				return false;
			}
			for (int i = 0; i < this.options.Count; i++)
			{
				ItemOptionValue option;
				if ((option = this.options[i]) != null && option.template.index == k)
				{
					return true;
				}
			}
			return false;
		}
		public bool isHaveOptionType(int k)
		{
			if (this.options == null)
			{
				return false;
			}
			for (int i = 0; i < this.options.Count; i++)
			{
				ItemOptionValue option;
				// Works like isHaveOption but compares each option's template.type with k.
				if ((option = this.options[i]) != null && option.template.type == k)
				{
					return true;
				}
			}
			return false;
		}
	}
}
