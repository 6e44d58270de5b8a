/*
 * The map's weather effects, added by TileMap.BuildTileFlags.
 */
using lib;

namespace effect
{
    public class Effect
    {
        public static MyVT<WeatherEffect> weatherEffects = new MyVT<WeatherEffect>();
    }
}
