/*
 * Holds one skill level's data and times its cooldown from lastTimeUse and timeSpeed, both in
 * milliseconds; paint draws the icon under a shrinking cooldown shade.
 */
namespace player
{
	using lib;
	using main;
	using model;

	public sealed class Skill
	{
		public SkillInfo info;
		public short id;
		public int level;
		public int lvYeuCau;
		public int timeSpeed;
		public long lastTimeUse;
		private int phamViX;
		private int phamViY;
		private int nAnhHuong;
		public int mpUse;
		public SkillPro[] properties;
		public bool isUse;

		public bool dangHoi()
		{
			// True while fewer than timeSpeed milliseconds have passed since lastTimeUse.
			return SupportClass.CurrentTimeMillis() - this.lastTimeUse < this.timeSpeed;
		}

		public int AreaX
		{
			get
			{
				return phamViX;
			}
			set
			{
				phamViX = value;
			}
		}

		public int AreaY
		{
			get
			{
				return phamViY;
			}
			set
			{
				phamViY = value;
			}
		}

		public int HitCount
		{
			get
			{
				return nAnhHuong;
			}
			set
			{
				nAnhHuong = value;
			}
		}

		public int RawAreaX
		{
			get
			{
				return phamViX;
			}
		}

		public int RawAreaY
		{
			get
			{
				return phamViY;
			}
		}

		public void paint(int x, int y, mGraphics g)
		{
			BigImage.draw(g, this.info.idBigImg, x, y, 0, Leo1.Anchor.CENTER);
			long elapsed;
			if ((elapsed = SupportClass.CurrentTimeMillis() - this.lastTimeUse) < this.timeSpeed)
			{
				g.setColor(3355443);
				// While isUse is set the shade flickers, taking the lighter colour for three of
				// every six nRun values.
				if (this.isUse && CCanvas.nRun % 6 > 2)
				{
					g.setColor(4473924);
				}
				// Grows from 0 to 18 over the cooldown: timeSpeed 1000 and 250 ms elapsed give 4,
				// so the shade covers the icon's lower 14 rows and its top edge moves down.
				int filled = (int) (elapsed * 18L / this.timeSpeed);
				g.fillRect(x - 9, y - 9 + filled, 18, 18 - filled);
				return;
			}
			// isUse is cleared only when a paint finds the cooldown over.
			this.isUse = false;
		}
	}
}
