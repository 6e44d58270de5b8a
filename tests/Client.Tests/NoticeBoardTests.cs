/*
 * Checks NoticeBoard, the static queue of short notices shown one at a time. Private fields
 * current, queue, textWidth and state are read by reflection to see what is on screen and what is
 * waiting. Each test first runs the board out, because it keeps whatever earlier tests pushed.
 */
using System.Collections.Generic;
using System.Reflection;
using lib;
using screen;
using Xunit;

namespace Client.Tests
{
    [Collection("client")]
    public class NoticeBoardTests
    {
        /// <summary>
        /// Reads a non-public static field of NoticeBoard by name.
        /// </summary>
        private static object Field(string name)
        {
            return typeof(NoticeBoard).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        private static string Shown()
        {
            NoticeEntry e = (NoticeEntry)Field("current");
            return e == null ? null : e.text;
        }

        private static List<string> Queued()
        {
            return ((List<NoticeEntry>)Field("queue")).ConvertAll(e => e.text);
        }

        /// <summary>
        /// Runs Update until the board is idle, then once more so it lets go of its last entry,
        /// giving the states it went through, one a tick.
        /// </summary>
        private static List<int> RunOut()
        {
            List<int> states = new List<int>();
            // The 1000-tick limit stops a board that never goes idle from hanging the test.
            for (int i = 0; i < 1000 && !NoticeBoard.IsIdle(); i++)
            {
                states.Add((int)Field("state"));
                NoticeBoard.Update();
            }
            NoticeBoard.Update();
            Assert.True(NoticeBoard.IsIdle());
            return states;
        }

        [Fact]
        public void MergesPickupsAndDropsRepeats()
        {
            RunOut();
            // A repeat of the last queued text is dropped, and a second pickup notice is joined to
            // the queued one after a comma.
            NoticeBoard.Push("Picked up 5 gold");
            NoticeBoard.Push("Picked up 5 gold");
            NoticeBoard.Push("Picked up 3 wood");
            Assert.Equal(new[] { "Picked up 5 gold, 3 wood" }, Queued());
            NoticeBoard.Update();
            Assert.Equal("Picked up 5 gold, 3 wood", Shown());
            // A push equal to the text being shown is dropped. A pickup is appended to it while it
            // slides in.
            NoticeBoard.Push("Picked up 5 gold, 3 wood");
            Assert.Empty(Queued());
            NoticeBoard.Push("Picked up 2 iron");
            NoticeBoard.Push("Hi");
            NoticeBoard.Push("Hi");
            Assert.Equal("Picked up 5 gold, 3 wood, 2 iron", Shown());
            // Joined while sliding in, the text slides out at its new width.
            Assert.Equal(mFont.Tahoma7Regular.getWidth(Shown()), (int)Field("textWidth"));
            Assert.Equal(new[] { "Hi" }, Queued());
            RunOut();
            Assert.Null(Shown());
        }

        [Fact]
        public void SlidesInHoldsSlidesOutAndPausesBeforeTheNext()
        {
            RunOut();
            NoticeBoard.PushStyled("Quest accepted", 5, mFont.TahomaBoldRed);
            NoticeBoard.PushStyled("Quest accepted", 5, mFont.TahomaBoldRed);
            List<int> states = RunOut();
            // Two identical styled pushes make one entry. It passes through states 5, 0, 2, 3, 4
            // in that order, with 6 ticks in state 2 and 11 in state 4.
            Assert.Equal(new[] { 5, 0, 2, 3, 4 }, Runs(states));
            Assert.Equal(6, states.FindAll(s => s == 2).Count);
            Assert.Equal(11, states.FindAll(s => s == 4).Count);
            // Sliding out, the entry takes no more appends: the next pickup waits in the queue.
            NoticeBoard.Push("Picked up 5 gold");
            NoticeBoard.Update();
            while ((int)Field("state") != 3)
            {
                NoticeBoard.Update();
            }
            NoticeBoard.Push("Picked up 3 wood");
            Assert.Equal("Picked up 5 gold", Shown());
            Assert.Equal(new[] { "Picked up 3 wood" }, Queued());
            RunOut();
        }

        /// <summary>
        /// Collapses repeated states, so [5, 5, 0, 2, 2] becomes [5, 0, 2].
        /// </summary>
        private static List<int> Runs(List<int> states)
        {
            List<int> runs = new List<int>();
            foreach (int s in states)
            {
                if (runs.Count == 0 || runs[runs.Count - 1] != s)
                {
                    runs.Add(s);
                }
            }
            return runs;
        }
    }
}
