/*
 * One frame of a quest marker: dx and dy its offset from the NPC's feet, imageId its image id.
 */
namespace player
{
    public sealed class QuestMarkerFrame
    {
        public int dx;
        public int dy;
        public int imageId;
    }
}
