/*
 * Moves a projectile that first falls in an arc and then homes on the first character in
 * GameScr.charVector. It removes itself from homingShots on contact. With no constructor every
 * field starts at 0, so a new shot begins in the homing branch.
 */
using System;
using lib;
using main;
using player;
using screen;
namespace model
{
	public sealed class HomingShot
	{
		private int x;
		private int y;
		private int vx;
		private int vy;
		private int frame;
		private int targetX;
		private int targetY;
		private int speed;
		private int state;
		private static int[] frameCounts;
		public void Update()
		{
			// States 1 to 3 are the arc. vy grows by 2 each tick, so it equals 6 only if it
			// started even and no higher than 6. For example, vy -4 reaches 6 on the fifth tick.
			// At that point state 2 becomes 0 and the others become 4, and the velocity is aimed
			// at the target at speed 11.
			if (this.state > 0 && this.state < 4)
			{
				this.x += this.vx;
				this.y += this.vy;
				this.vy += 2;
				// Horizontal speed moves 1 toward zero each tick until it lies within -2 to 2.
				if (this.vx < -2)
				{
					this.vx++;
				}
				if (this.vx > 2)
				{
					this.vx--;
				}
				if (this.vy == 6)
				{
					if (this.state == 2)
					{
						this.state = 0;
					}
					else
					{
						this.state = 4;
					}
					this.speed = 11;
					this.vx = CRes.cos(CRes.angle(this.targetX - this.x, this.targetY - this.y), this.speed);
					this.vy = CRes.sin(CRes.angle(this.targetX - this.x, this.targetY - this.y), this.speed);
				}
				return;
			}
			player.Char target = GameScr.charVector[0];
			this.targetX = target.x;
			this.targetY = target.y - target.halfHeight;
			// The shot moves by the previous tick's velocity before the new one is computed. Speed
			// rises by 1 every tick, so the shot keeps speeding up.
			this.x += this.vx;
			this.y += this.vy;
			this.speed++;
			this.vx = CRes.cos(CRes.angle(this.targetX - this.x, this.targetY - this.y), this.speed);
			this.vy = CRes.sin(CRes.angle(this.targetX - this.x, this.targetY - this.y), this.speed);
			// The frame index cycles from 0 to frameCounts[0] - 1, that is 0 to 3.
			this.frame++;
			if (this.frame == HomingShot.frameCounts[0])
			{
				this.frame = 0;
			}
			// The contact box extends target.halfWidth on each side horizontally and target.halfHeight
			// vertically around the aimed point.
			if (this.x < this.targetX + target.halfWidth && this.x > this.targetX - target.halfWidth && this.y < this.targetY + target.halfHeight && this.y > this.targetY - target.halfHeight)
			{
				GameScr.homingShots.Remove(this);
			}
		}
		static HomingShot()
		{
			HomingShot.frameCounts = new int[]
			{
				4,
				1,
				4
			};
		}
	}
}
