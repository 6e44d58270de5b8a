/*
 * A quest-marker animation, drawn over an NPC: its frames.
 */
namespace player
{
    public sealed class QuestMarker
    {
        public QuestMarkerFrame[] frames;
    }
}
