/*
 * The map's weather effects, added by TileMap.BuildTileFlags.
 */
using System.Collections.Generic;

namespace effect
{
    public class Effect
    {
        public static List<WeatherEffect> weatherEffects = new List<WeatherEffect>();
    }
}
