/*
 * The map's weather effects, added by TileMap.BuildTileFlags.
 */
using lib;

namespace effect
{
    public class Effect
    {
        public static MyVT<di> f2 = new MyVT<di>();
    }
}
