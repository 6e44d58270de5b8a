/*
 * Places quest markers over non-player characters and draws them each frame. The constructor binds
 * an NPC to its entry in the static npcs table, shared by every NPC, which must be filled before
 * any NPC is built. update picks a marker animation once and keeps it in questMarker until ResetAll
 * clears it for every NPC in GameScr.npcVector, so markers are worked out again on the next update.
 * paint then draws the body, the animated marker frame, the selection arrow and the name label.
 */
namespace player
{
	using System;
	using lib;
	using map;
	using main;
	using model;
	using screen;

	public sealed class NPC : Char
	{
		public NPCInfo myInfo;

		public static NPCInfo[] npcs;

		public NPC(int index, int state, int x, int y, int infoIndex)
			:base()
		{
			this.x = x;
			this.y = y;
			this.state = state;
			// infoIndex must fall inside npcs; the entry is shared, not copied, so all NPCs of one
			// type see the same NPCInfo.
			this.myInfo = player.NPC.npcs[infoIndex];
		}

		/// <summary>
		/// Setting questMarker to null makes the next update pick a marker again, and markerFrame of -1
		/// keeps paint from drawing a marker frame until then.
		/// </summary>
		public static void ResetAll()
		{
			for (int i = 0; i < GameScr.npcVector.Count; i++)
			{
				NPC npc = (NPC) GameScr.npcVector[i];
				npc.questMarker = null;
				npc.markerFrame = -1;
			}
		}

		public override void update()
		{
			// A marker is chosen only while none is set; if no marker applies, questMarker stays null and
			// the check repeats on every update.
			if (this.questMarker == null)
			{
				// Maps the player's clazzId to an NPC id: classes 1 and 2 go to 9, 3 and 4 to 10,
				// 5 and 6 to 11; slot 0 is never read because clazzId must exceed 0.
				sbyte[] classNpcIds = new sbyte[7]
				{
					-1,
					9,
					9,
					10,
					10,
					11,
					11
				};
				int markerIndex = -1;
				// When this test holds but the main quest sits on a middle step, no marker is set
				// and the else branch is not tried.
				if (Char.myChar().questId >= 9 && Char.myChar().questId <= 10 && Char.myChar().mInfo.clazzId > 0 && classNpcIds[Char.myChar().mInfo.clazzId] == this.myInfo.id)
				{
					if (Char.myChar().mainNV == null)
					{
						markerIndex = 57;
					}
					else if (Char.myChar().mainNV.nvStep + 1 == Char.myChar().mainNV.nvSteps.Length)
					{
						// On the final step, e.g. nvStep 3 of 4 steps (3 + 1 == 4), marker 62 is
						// used instead of 57.
						markerIndex = 62;
					}
				}
				else
				{
					screen.GameScr.gI();
					// A match with this NPC's id shows marker 62 on the main quest's last step and
					// 57 otherwise, including when there is no main quest.
					sbyte taskNpcId = GameScr.getTaskNpcId();
					if (taskNpcId == this.myInfo.id)
					{
						if (Char.myChar().mainNV != null && Char.myChar().mainNV.nvStep + 1 == Char.myChar().mainNV.nvSteps.Length)
						{
							markerIndex = 62;
						}
						else
						{
							markerIndex = 57;
						}
					}
				}
				if (markerIndex >= 0)
				{
					this.questMarker = GameScr.questMarkers[markerIndex];
					// The marker animation restarts at frame 0 whenever a marker is picked.
					this.markerFrame = 0;
				}
			}
			base.update();
		}

		public override void paint(mGraphics graphics)
		{
			// Nothing at all is drawn unless isInView() holds and state is not 15.
			if (isInView() && this.state != 15)
			{
				if (this.aU2 != 0)
				{
					base.paint(graphics);
				}
				else
				{
					if (this.myInfo != null)
					{
						// NPCs 13, 31 and 27 are each one fixed image, with image 988 drawn above
						// when selected; 13 also shows TileMap.mapSubIndex as text above itself.
						if (this.myInfo.id == 13)
						{
							if (Char.myChar().actNPC != null && Char.myChar().actNPC.Equals(this))
							{
								BigImage.draw(graphics, 988, this.x, this.y - this.height - 1, 0, 33);
							}
							BigImage.draw(graphics, 1060, this.x, this.y, 0, 33);
							mFont.Tahoma7White.drawString(graphics, Convert.ToString(TileMap.mapSubIndex), this.x, this.y - 10 - 2 - mFont.Tahoma7Regular.Height, 2);
						}
						else if (this.myInfo.id == 31)
						{
							if (Char.myChar().actNPC != null && Char.myChar().actNPC.Equals(this))
							{
								BigImage.draw(graphics, 988, this.x, this.y - this.height - 1, 0, 33);
							}
							BigImage.draw(graphics, 1291, this.x, this.y, 0, 33);
						}
						else if (this.myInfo.id == 27)
						{
							if (Char.myChar().actNPC != null && Char.myChar().actNPC.Equals(this))
							{
								BigImage.draw(graphics, 988, this.x, this.y - this.height - 1, 0, 33);
							}
							BigImage.draw(graphics, 1224, this.x, this.y, 0, 33);
						}
						else
						{
							// Each row of Char.bodyFrames[frame] holds a slot index, an x offset and a y
							// offset for one body part, taken from these three sprite sets, so one
							// frame places all three parts.
							OptionSlots setC = GameScr.spriteSets[this.myInfo.SpriteSetC];
							OptionSlots setE = GameScr.spriteSets[this.myInfo.SpriteSetE];
							OptionSlots setD = GameScr.spriteSets[this.myInfo.SpriteSetD];
							if (this.moveLR == 1)
							{
								BigImage.draw(graphics, setC.slots[Char.bodyFrames[this.frame][0][0]].id, this.x + Char.bodyFrames[this.frame][0][1] + setC.slots[Char.bodyFrames[this.frame][0][0]].dx, this.y - Char.bodyFrames[this.frame][0][2] + setC.slots[Char.bodyFrames[this.frame][0][0]].dy, 0, 0);
								BigImage.draw(graphics, setE.slots[Char.bodyFrames[this.frame][1][0]].id, this.x + Char.bodyFrames[this.frame][1][1] + setE.slots[Char.bodyFrames[this.frame][1][0]].dx, this.y - Char.bodyFrames[this.frame][1][2] + setE.slots[Char.bodyFrames[this.frame][1][0]].dy, 0, 0);
								BigImage.draw(graphics, setD.slots[Char.bodyFrames[this.frame][2][0]].id, this.x + Char.bodyFrames[this.frame][2][1] + setD.slots[Char.bodyFrames[this.frame][2][0]].dx, this.y - Char.bodyFrames[this.frame][2][2] + setD.slots[Char.bodyFrames[this.frame][2][0]].dy, 0, 0);
							}
							else
							{
								// When moveLR is not 1, the x offsets are subtracted so the parts
								// mirror around x.
								BigImage.draw(graphics, setC.slots[Char.bodyFrames[this.frame][0][0]].id, this.x - Char.bodyFrames[this.frame][0][1] - setC.slots[Char.bodyFrames[this.frame][0][0]].dx, this.y - Char.bodyFrames[this.frame][0][2] + setC.slots[Char.bodyFrames[this.frame][0][0]].dy, 2, 24);
								BigImage.draw(graphics, setE.slots[Char.bodyFrames[this.frame][1][0]].id, this.x - Char.bodyFrames[this.frame][1][1] - setE.slots[Char.bodyFrames[this.frame][1][0]].dx, this.y - Char.bodyFrames[this.frame][1][2] + setE.slots[Char.bodyFrames[this.frame][1][0]].dy, 2, 24);
								BigImage.draw(graphics, setD.slots[Char.bodyFrames[this.frame][2][0]].id, this.x - Char.bodyFrames[this.frame][2][1] - setD.slots[Char.bodyFrames[this.frame][2][0]].dx, this.y - Char.bodyFrames[this.frame][2][2] + setD.slots[Char.bodyFrames[this.frame][2][0]].dy, 2, 24);
							}
							if (this.markerFrame >= 0 && this.questMarker != null && this.aU2 == 0)
							{
								BigImage.draw(graphics, this.questMarker.frames[this.markerFrame].imageId, this.x + this.questMarker.frames[this.markerFrame].dx, this.y + this.questMarker.frames[this.markerFrame].dy, 0, Leo1.Anchor.CENTER);
								// The marker frame advances on every second value of CCanvas.nRun
								// and wraps to 0 after the last frame.
								if (CCanvas.nRun % 2 == 0)
								{
									this.markerFrame++;
									if (this.markerFrame >= this.questMarker.frames.Length)
									{
										this.markerFrame = 0;
									}
								}
							}
							// A selected NPC's name sits 4 pixels higher (offset 7 instead of 3)
							// to leave room for the arrow; with height 40 and a font height of 12 the
							// label is at y - 59 rather than y - 55.
							if (Char.myChar().actNPC != null && Char.myChar().actNPC.Equals(this))
							{
								mFont.Tahoma7Yellow.drawString(graphics, this.myInfo.name, this.x, this.y - this.height - mFont.Tahoma7Regular.Height - 7, 2, mFont.Tahoma7Grey);
								BigImage.draw(graphics, 988, this.x, this.y - this.height - 2, 0, 33);
							}
							else
							{
								mFont.Tahoma7Yellow.drawString(graphics, this.myInfo.name, this.x, this.y - this.height - 3 - mFont.Tahoma7Regular.Height, 2, mFont.Tahoma7Grey);
							}
						}
					}
					return;
				}
			}
		}
	}
}
