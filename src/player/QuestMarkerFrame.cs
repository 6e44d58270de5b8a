/*
 * One frame of a quest marker: a2 and b2 its offset from the NPC's feet, c2 its image id.
 */
namespace player
{
    public sealed class QuestMarkerFrame
    {
        public int a2;
        public int b2;
        public int c2;
    }
}
