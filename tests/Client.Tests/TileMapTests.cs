/*
 * Exercises TileMap's static grid: loading a width, a height and byte tile ids from a stream or a
 * cache, building a flag word per tile for each style, and querying, blocking and snapping tiles
 * by pixel position. Load packs the header and ids, sets mapID 200 and calls loadMap. A test must
 * then call BuildTileFlags before the flag queries return non-zero words. Every test overwrites
 * the same static map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lib;
using main;
using map;
using Xunit;

namespace Client.Tests
{
    [Collection("client")]
    public class TileMapTests
    {
        private static void Load(int width, params int[] ids)
        {
            byte[] b = new byte[ids.Length + 2];
            b[0] = (byte)width;
            // Height is the id count divided by width, so a remainder is dropped, and each id is
            // cut to one byte.
            b[1] = (byte)(ids.Length / width);
            for (int i = 0; i < ids.Length; i++)
            {
                b[i + 2] = (byte)ids[i];
            }
            TileMap.mapID = 200;
            TileMap.loadMap(new MyDataInputStream(new MemoryStream(b)));
        }

        [Fact]
        public void LoadMapParsesAStreamAndItsCachedCopy()
        {
            MyDataInputStream ds = new MyDataInputStream(new MemoryStream(new byte[] { 9, 2, 3, 1, 2, 3, 4, 5, 255 }));
            // The leading 9 is consumed first, so loadMap reads from the current position: width
            // 2, height 3, then six ids, with flags left all zero.
            ds.readUnsignedByte();
            TileMap.mapID = 200;
            TileMap.loadMap(ds);
            Assert.Equal(new[] { 2, 3 }, new[] { TileMap.width, TileMap.height });
            Assert.Equal(new ushort[] { 1, 2, 3, 4, 5, 255 }, TileMap.data);
            Assert.Equal(new int[6], TileMap.TileFlags);
            // With width and data cleared, the no-argument loadMap restores the last streamed
            // tiles for map 200. Map 22 loads a full grid, and map 56 throws.
            TileMap.width = 0;
            TileMap.data = null;
            TileMap.loadMap();
            Assert.Equal(new ushort[] { 1, 2, 3, 4, 5, 255 }, TileMap.data);
            TileMap.mapID = 22;
            TileMap.loadMap();
            Assert.True(TileMap.width > 0 && TileMap.data.Length == TileMap.width * TileMap.height);
            TileMap.mapID = 56;
            Assert.ThrowsAny<Exception>(() => TileMap.loadMap());
            TileMap.mapID = 200;
            // A 3 by 3 header followed by a single id still sets width to 3 without throwing.
            TileMap.loadMap(new MyDataInputStream(new MemoryStream(new byte[] { 3, 3, 1 })));
            Assert.Equal(3, TileMap.width);
        }

        [Fact]
        public void BuildTileFlagsSetsEachStylesFlags()
        {
            int[][] grids =
            {
                new[] { 2, 17, 37, 7, 19, 19, 35, 32 },
                new[] { 1, 127, 135, 17, 134, 19, 130, 2 },
                new[] { 9, 51, 113, 110, 25, 143, 142, 40 },
                new[] { 9, 10, 13, 76, 11, 12, 14, 0 }
            };
            int[][] flags =
            {
                new[] { 4098, 32, 4102, 1026, 4160, 64, 2048, 256 },
                new[] { 4098, 12302, 16, 32, 4160, 4160, 4102, 2 },
                new[] { 4098, 8206, 65538, 278528, 4160, 540672, 32770, 131072 },
                new[] { 6, 10, 1026, 64, 4, 8, 1026, 0 }
            };
            // Key 0 of tileLabels is saved here and put back in finally, because the loop removes
            // it and style 3 sets it.
            string label = TileMap.tileLabels.GetValueOrDefault(0);
            try
            {
                for (int style = 1; style <= 4; style++)
                {
                    // A label gives bit 2 whatever the tile: style 3's id 9 has only 4096 of its own.
                    TileMap.tileLabels.Remove(0);
                    if (style == 3)
                    {
                        TileMap.tileLabels[0] = "gate";
                    }
                    Load(4, grids[style - 1]);
                    TileMap.BuildTileFlags(style);
                    Assert.Equal(flags[style - 1], TileMap.TileFlags);
                }
                // The last grid is 4 by 2 with 24-pixel tiles, giving 96 by 48.
                Assert.Equal(new[] { 96, 48 }, new[] { TileMap.rWidth, TileMap.rHeight });
            }
            finally
            {
                TileMap.tileLabels.Remove(0);
                if (label != null)
                {
                    TileMap.tileLabels[0] = label;
                }
            }
        }

        [Fact]
        public void BuildTileFlagsExitsOnAWaterTileInTheTopRow()
        {
            // A 2 by 1 map whose top row holds tile 19 stops the canvas under style 1. isRunning
            // is reset so later tests keep running.
            Load(2, 19, 0);
            try
            {
                TileMap.BuildTileFlags(1);
                Assert.False(CCanvas.isRunning);
            }
            finally
            {
                CCanvas.isRunning = true;
            }
        }

        [Fact]
        public void TileQueriesOnAndOffTheGrid()
        {
            // With width 2 and height 10, index 10 is column 0 row 5 and index 19 is column 1 row
            // 9. Both hold id 2, which style 1 flags as 4098.
            int[] ids = new int[20];
            ids[5 * 2] = 2;
            ids[9 * 2 + 1] = 2;
            Load(2, ids);
            TileMap.BuildTileFlags(1);
            // With 24-pixel tiles, (10, 130) is tile (0, 5), and x -10 truncates to column 0. y
            // -30, y 240 (row 10) and x -30 all fall off the grid and read 1000.
            Assert.Equal(new[] { 4098, 4098, 1000, 1000, 1000 }, new[] { TileMap.get(10, 130), TileMap.get(-10, 130), TileMap.get(10, -30), TileMap.get(10, 240), TileMap.get(-30, 0) });
            Assert.True(TileMap.HasFlag(10, 130, 4098) && TileMap.HasFlag(10, 0, 0));
            // HasFlag needs every bit of the mask: 4098 has bit 2 but not bit 4, so mask 6 fails.
            // Off the grid, even mask 0 is false.
            Assert.False(TileMap.HasFlag(10, 130, 6) || TileMap.HasFlag(10, 240, 0) || TileMap.HasFlag(-30, 0, 0));
            // A column left of the grid reads the row above's last tile, so only the stop at
            // rHeight keeps fixY(-30, 100) from finding tile (1, 9) at y 240.
            Assert.Equal(new[] { 120, 130, 10, 216, 300, 100 }, new[] { TileMap.fixY(10, 100), TileMap.fixY(10, 130), TileMap.fixY(30, 10), TileMap.fixY(30, 100), TileMap.fixY(10, 300), TileMap.fixY(-30, 100) });
            // SetBlocked adds bit 512 and ClearBlocked removes it. Unlike get, an off-grid row
            // such as y 240 throws.
            TileMap.SetBlocked(10, 130, 0);
            Assert.Equal(4098 | 512, TileMap.get(10, 130));
            TileMap.ClearBlocked(10, 130, 0);
            Assert.Equal(4098, TileMap.get(10, 130));
            Assert.Throws<IndexOutOfRangeException>(() => TileMap.SetBlocked(10, 240, 0));
            // Snapping truncates to a multiple of 24: 50 gives 48, and -10 gives 0.
            Assert.Equal(new[] { 48, 0 }, new[] { TileMap.SnapToTile(50), TileMap.SnapToTile(-10) });
        }
    }
}
