/*
 * Queues short text entries and shows one at a time in a clipped bar, driven by a per-tick state
 * machine. Push and PushStyled first call TryMerge, which drops exact repeats and joins texts that
 * share an 8-character prefix; otherwise they enqueue. Update steps the current entry through
 * states 0 slide in, 2 hold, 3 slide out, 4 pause and 5 fetch next. Paint draws the entry at
 * textX. All state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using lib;
using main;
using Calvalor;
namespace screen
{
	public sealed class NoticeBoard
	{
		public static void Paint(mGraphics g)
		{
			int x = NoticeBoard.left;
			int y = CCanvas.height - 23;
			int w = CCanvas.width;
			if (CCanvas.isTouch)
			{
				if (CCanvas.width >= 450)
				{
					x = 130;
					w = CCanvas.width - 260;
				}
				else
				{
					x = 80;
					w = CCanvas.width - 2 * 80 - 10;
				}
				y = CCanvas.height - 60;
				// Update's slide-in target follows this inset.
				NoticeBoard.left = x + 2;
			}
			// Nothing is drawn while no entry is current, or while currentDialog and its centre command
			// are both set.
			if (NoticeBoard.current != null && (CCanvas.currentDialog == null || CCanvas.currentDialog.CenterCommand == null))
			{
				g.setClip(0, 0, CCanvas.width, CCanvas.height);
				if (CCanvas.isTouch)
				{
					FrameDrawer.paintFrame(x, y - 4, w + 10, NoticeBoard.barHeight + 8, g);
				}
				else
				{
					g.setColor(0);
					g.fillRect(x - 2, y, w + 2, NoticeBoard.barHeight);
				}
				// Clipping to the bar cuts off the text outside it as textX moves in and out.
				g.setClip(x, y, w, NoticeBoard.barHeight);
				NoticeBoard.current.font.drawString(g, NoticeBoard.current.text, NoticeBoard.textX, y + 3, 0);
			}
		}
		public static void Update()
		{
			if (NoticeBoard.state == 0)
			{
				// Moves a third of the remaining distance per tick, using integer division: with
				// left 2 and textX 200 it goes to 134, then 90, then 61. Once within 3 of left it
				// snaps to left + 2.
				NoticeBoard.textX += (NoticeBoard.left - NoticeBoard.textX) / 3;
				if (NoticeBoard.textX - NoticeBoard.left < 3)
				{
					NoticeBoard.textX = NoticeBoard.left + 2;
					NoticeBoard.state = 2;
					NoticeBoard.tick = 0;
					return;
				}
			}
			else if (NoticeBoard.state == 2)
			{
				// Hold lasts until tick exceeds current.c.
				if (++NoticeBoard.tick > NoticeBoard.current.holdTicks)
				{
					NoticeBoard.state = 3;
					NoticeBoard.tick = 0;
					return;
				}
			}
			else if (NoticeBoard.state == 3)
			{
				// Scrolls 6 per tick while the text's right end is left of left + CCanvas.width - 20,
				// otherwise 2.
				if (NoticeBoard.textX + NoticeBoard.textWidth < NoticeBoard.left + CCanvas.width - 20)
				{
					NoticeBoard.textX -= 6;
				}
				else
				{
					NoticeBoard.textX -= 2;
				}
				if (NoticeBoard.textX + NoticeBoard.textWidth < NoticeBoard.left)
				{
					NoticeBoard.state = 4;
					NoticeBoard.tick = 0;
					return;
				}
			}
			else if (NoticeBoard.state == 4)
			{
				if (++NoticeBoard.tick > 10)
				{
					NoticeBoard.state = 5;
					NoticeBoard.tick = 0;
					return;
				}
			}
			else if (NoticeBoard.state == 5)
			{
				if (NoticeBoard.queue.Count > 0)
				{
					NoticeEntry entry = NoticeBoard.queue[0];
					NoticeBoard.queue.RemoveAt(0);
					// An entry equal to the current text is discarded and state stays 5, so the
					// next Update tries the following one.
					if (NoticeBoard.current != null && entry.text.Equals(NoticeBoard.current.text))
					{
						return;
					}
					NoticeBoard.current = entry;
					NoticeBoard.textWidth = entry.font.getWidth(NoticeBoard.current.text);
					NoticeBoard.tick = 0;
					NoticeBoard.state = 0;
					NoticeBoard.textX = CCanvas.width;
					return;
				}
				else
				{
					// Clearing current stops Paint from drawing.
					NoticeBoard.current = null;
				}
			}
		}
		public static void Push(string text)
		{
			if (!NoticeBoard.TryMerge(text))
			{
				if (CCanvas.width == 128)
				{
					NoticeBoard.left = 1;
				}
				// Dropping the oldest entry first keeps the queue at no more than 11 entries.
				if (NoticeBoard.queue.Count > 10)
				{
					NoticeBoard.queue.RemoveAt(0);
				}
				NoticeBoard.queue.Add(new NoticeEntry(text));
			}
		}
		private static bool TryMerge(string text)
		{
			if (NoticeBoard.current != null && NoticeBoard.current.text != null && text.Equals(NoticeBoard.current.text))
			{
				return true;
			}
			if (NoticeBoard.queue.Count > 0 && text.Equals(NoticeBoard.queue[^1].text))
			{
				return true;
			}
			if (text.Length < 8)
			{
				return false;
			}
			// The current entry only takes appends while it is sliding in or holding. It then
			// stands at the hold position and its hold restarts from tick 0.
			if (NoticeBoard.current != null && NoticeBoard.current.text != null && NoticeBoard.state < 3 && NoticeBoard.current.text.Length >= 8)
			{
				string prefix = text.Substring(0, 8);
				string currentPrefix = NoticeBoard.current.text.Substring(0, 8);
				if (prefix.Equals(currentPrefix))
				{
					// Scans from index 7 while characters match and are not digits, then appends
					// the rest of text. For example, current "Picked up 5 gold" and text "Picked
					// up 3 wood" stop at '3', giving "Picked up 5 gold, 3 wood".
					int cut = 7;
					while (cut < text.Length && cut < NoticeBoard.current.text.Length && ((text[cut] < '0' || text[cut] > '9') && text[cut] == NoticeBoard.current.text[cut]))
					{
						cut++;
					}
					NoticeBoard.current.text = NoticeBoard.current.text + ", " + text.Substring(cut, text.Length - cut);
					NoticeBoard.textWidth = NoticeBoard.current.font.getWidth(NoticeBoard.current.text);
					NoticeBoard.textX = NoticeBoard.left + 2;
					NoticeBoard.state = 2;
					NoticeBoard.tick = 0;
					return true;
				}
			}
			if (NoticeBoard.queue.Count > 0)
			{
				string last;
				// The last queued entry has not been shown, so joining text to it changes no
				// timing.
				if ((last = NoticeBoard.queue[^1].text).Length >= 8)
				{
					string prefix2 = text.Substring(0, 8);
					string lastPrefix = last.Substring(0, 8);
					if (prefix2.Equals(lastPrefix))
					{
						int cut = 7;
						while (cut < text.Length && cut < last.Length && ((text[cut] < '0' || text[cut] > '9') && text[cut] == last[cut]))
						{
							cut++;
						}
						text = text.Substring(cut, text.Length - cut);
						NoticeBoard.queue[^1].text = new StringBuilder(Convert.ToString(last)).Append(", ").Append(text).ToString();
						return true;
					}
				}
			}
			return false;
		}
		public static void PushStyled(string text, int duration, mFont font)
		{
			if (!NoticeBoard.TryMerge(text))
			{
				if (CCanvas.width == 128)
				{
					NoticeBoard.left = 1;
				}
				if (NoticeBoard.queue.Count > 10)
				{
					NoticeBoard.queue.RemoveAt(0);
				}
				NoticeBoard.queue.Add(new NoticeEntry(text, font, duration));
			}
		}
		public static bool IsIdle()
		{
			// True only when no entry is pending and the state machine waits in state 5.
			return NoticeBoard.state == 5 && NoticeBoard.queue.Count == 0;
		}
		private static List<NoticeEntry> queue = new List<NoticeEntry>();
		private static NoticeEntry current;
		private static int state = 5;
		private static int tick;
		private static int textX;
		private static int textWidth;
		private static int left = 2;
		private static int barHeight = 20;
	}
}
