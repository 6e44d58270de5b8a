/*
 * A passage to another map; this part of the client only keeps the list of them.
 */
namespace map
{
    public class ChuyenMapInfo
    {
    }
}
