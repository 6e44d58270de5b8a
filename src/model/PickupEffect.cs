/*
 * Animates pickup sparkles in one of two modes and removes itself from GameScr.pickupEffects when
 * done. Mode 1 comes from the owner constructor: the effect rises to originY and then chases the
 * owner. Mode 2 comes from the centre constructor: five particles float upward and bounce sideways
 * within 20 pixels of the centre. In both modes Paint switches between images 1433 and 1434 based
 * on CCanvas.nRun.
 */
using System;
using lib;
using main;
using player;
using screen;
namespace model
{
	public sealed class PickupEffect
	{
		private int x;
		private int y;
		private int originX;
		private int originY;
		private int phase;
		private int timer;
		private int mode;
		private player.Char owner;
		private int[] particleX;
		private int[] particleY;
		private int[] particleDir;
		public PickupEffect(int startX, int startY, player.Char owner)
		{
			x = startX;
			y = startY;
			originX = startX;
			// The rise ends CRes.random(40) + 20 above the start point.
			originY = startY - (CRes.random(40) + 20);
			phase = 1;
			mode = 1;
			this.owner = owner;
		}
		public PickupEffect(int centerX, int centerY)
		{
			this.phase = 1;
			this.mode = 2;
			this.originX = centerX;
			this.originY = centerY;
			this.particleX = new int[5];
			this.particleY = new int[5];
			this.particleDir = new int[5];
			this.timer = 300;
			for (int l = 0; l < this.particleX.Length; l++)
			{
				this.particleX[l] = CRes.nextInt(centerX - 20, centerX + 20);
				this.particleY[l] = centerY - 10;
				// Even-numbered particles start moving right and odd-numbered ones left.
				this.particleDir[l] = ((l % 2 == 0) ? 1 : -1);
			}
		}
		public void Update()
		{
			if (this.mode == 1)
			{
				if (this.owner == null)
				{
					GameScr.pickupEffects.Remove(this);
					return;
				}
				if (this.phase == 1)
				{
					if (this.y > this.originY)
					{
						this.y -= 2;
						// Sways 1, 0 or -1 pixels, taken from nRun % 3.
						this.x += 1 - CCanvas.nRun % 3;
					}
					else
					{
						this.phase = 2;
					}
					// The timer is held at 100 throughout the rise, so every chase starts with 100
					// ticks.
					this.timer = 100;
					return;
				}
				else
				{
					this.timer--;
					// The effect moves a tenth of the gap only when both gaps are at least 50,
					// otherwise a quarter. For example, gaps of 80 and 60 give steps of 8 and 6,
					// while gaps of 80 and 40 give 20 and 10.
					if (CRes.abs(this.owner.x - this.x) >= 50 && CRes.abs(this.owner.y - this.y) >= 50)
					{
						this.x += (this.owner.x - this.x) / 10;
						this.y += (this.owner.y - this.y) / 10;
					}
					else
					{
						this.x += (this.owner.x - this.x) / 4;
						this.y += (this.owner.y - this.y) / 4;
					}
					// After 100 chase ticks the timer goes negative and the effect snaps onto the
					// owner at y minus half of height. It is removed once the timer reaches -6.
					if (this.timer < 0)
					{
						this.x = this.owner.x;
						this.y = this.owner.y - this.owner.height / 2;
						if (this.timer < -5)
						{
							GameScr.pickupEffects.Remove(this);
							return;
						}
					}
					else
					{
						// If the chase closes within 10 pixels on both axes before the timer runs
						// out, the effect is removed at once.
						if (CRes.abs(this.owner.x - this.x) < 10 && CRes.abs(this.owner.y - this.y) < 10)
						{
							GameScr.pickupEffects.Remove(this);
							return;
						}
					}
				}
			}
			else
			{
				if (this.mode == 2)
				{
					for (int l = 0; l < this.particleX.Length; l++)
					{
						// Each particle rises 0 to 4 pixels per tick, depending on nRun % 5.
						this.particleY[l] -= CCanvas.nRun % 5;
						if (this.particleDir[l] == -1)
						{
							this.particleX[l]--;
						}
						else
						{
							this.particleX[l]++;
						}
						if (this.particleX[l] <= this.originX - 20 || this.particleX[l] >= this.originX + 20)
						{
							this.particleDir[l] = -this.particleDir[l];
						}
						// The whole effect is removed as soon as any particle passes above y 0.
						if (this.particleY[l] < 0)
						{
							GameScr.pickupEffects.Remove(this);
						}
					}
				}
			}
		}
		public void Paint(mGraphics g)
		{
			if (this.mode == 1)
			{
				// nRun % 5 of 3 or 4 draws image 1433; values 0 to 2 draw 1434.
				if (CCanvas.nRun % 5 > 2)
				{
					BigImage.draw(g, 1433, this.x, this.y, 0, Leo1.Anchor.CENTER);
					return;
				}
				BigImage.draw(g, 1434, this.x, this.y, 0, Leo1.Anchor.CENTER);
				return;
			}
			else
			{
				for (int l = 0; l < this.particleX.Length; l++)
				{
					if (CCanvas.nRun % 5 > 2)
					{
						BigImage.draw(g, 1433, this.particleX[l], this.particleY[l], 0, Leo1.Anchor.CENTER);
					}
					else
					{
						BigImage.draw(g, 1434, this.particleX[l], this.particleY[l], 0, Leo1.Anchor.CENTER);
					}
				}
				return;
			}
		}
	}
}
