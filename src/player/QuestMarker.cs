/*
 * A quest-marker animation, drawn over an NPC: its frames b2.
 */
namespace player
{
    public sealed class QuestMarker
    {
        public QuestMarkerFrame[] b2;
    }
}
