/*
 * Holds one game area's tile grid in static fields and turns it into per-tile flag bits, screen
 * drawing and a minimap. Layout bytes reach mapData either from bundled resources through
 * loadImage and loadMapData or from a stream through loadMap(ds). Either loadMap then fills width,
 * height and data. BuildTileFlags must run next with the tile style to fill TileFlags, and
 * RefreshTileSheets picks the sheet images that paint, PaintOverlay and paintMiniMap read. Each
 * frame UpdateViewport and SmoothScroll move the minimap window toward the player, while get,
 * HasFlag and fixY turn world pixels into tiles by dividing by tileScale.
 */
namespace map
{
	using GraphicsResource = Microsoft.Xna.Framework.Graphics.GraphicsResource;
	using System;
	using System.Collections.Generic;
	using javax.microedition.lcdui;
	public sealed class TileMap
	{
		/// <summary>
		/// Grid size in tiles, read as unsigned bytes by loadMap, so each is at most 255.
		/// </summary>
		public static int width;
		public static int height;
		/// <summary>
		/// Grid size in world pixels (tiles times tileScale), set only by BuildTileFlags; fixY uses
		/// rHeight as its lower search limit.
		/// </summary>
		public static int rWidth;
		public static int rHeight;
		/// <summary>
		/// Selects both the tile sheet (map[TileStyle]) and the id-to-flag table used in
		/// BuildTileFlags; only 1 to 4 have sheets loaded.
		/// </summary>
		public static int TileStyle;
		/// <summary>
		/// Tile ids in row-major order, index = row * width + column; id 0 is empty and becomes
		/// sheet index -1 when drawn.
		/// </summary>
		public static ushort[] data;
		/// <summary>
		/// Bit flags per tile, parallel to data and zeroed by loadMap; they stay zero until
		/// BuildTileFlags runs.
		/// </summary>
		public static int[] TileFlags;
		/// <summary>
		/// Tiles per column of the sheet image, taken from grid by zoom level; sheet index n sits
		/// at column n / nGrid and row n % nGrid.
		/// </summary>
		private static int nGrid;
		private static Image tileSheet;
		private static Image miniTileSheet;
		public static Image mapImg;
		private static Image waterfall;
		private static Image topWaterfall;
		private static Image waterSurface;
		private static Image underwater;
		private static Image waterSurfaceAlt;
		/// <summary>
		/// World pixels per tile; every pixel-to-tile lookup divides by it, and 24 / tileSize = 12
		/// gives the /12 used for minimap positions.
		/// </summary>
		public static byte tileScale = 24;
		private static int waveOffset;
		private static int waveX;
		public static string mapTitle = null;
		public static string statusText = "";
		public static sbyte mapSubIndex;
		public static sbyte mapRegion;
		public static sbyte mapVariant;
		public static short mapID;
		public static short preMapId = 0;
		/// <summary>
		/// Minimap scroll: target* is where UpdateViewport wants the window, the plain value is
		/// where it is drawn, *Frac keeps sixteenths between frames and *Step is the last
		/// increment.
		/// </summary>
		private static int targetScrollY;
		private static int scrollY;
		private static int scrollYFrac;
		private static int scrollYStep;
		private static int targetScrollX;
		private static int scrollX;
		private static int scrollXFrac;
		private static int scrollXStep;
		public static int miniMapWidth;
		public static int miniMapHeight;
		public static int miniMapX;
		public static int miniMapY;
		public static List<ChuyenMapInfo> chuyenMaps = new List<ChuyenMapInfo>();
		public static string[] mapNames;
		public static Dictionary<int, string> tileLabels = new Dictionary<int, string>();
		public static Dictionary<string, Image> imageCache = new Dictionary<string, Image>();
		/// <summary>
		/// Sheet index used to fill the rows below the map bottom in PaintOverlay; the last
		/// matching tile met by BuildTileFlags' scan wins.
		/// </summary>
		private static int bottomTile;
		/// <summary>
		/// Minimap pixels per tile, so the minimap image is width * 2 by height * 2.
		/// </summary>
		public static int tileSize = 2;
		public static int auxCounterK;
		public static int auxCounterL;
		public static int auxCounterM;
		public static int auxCounterN;
		public static int auxCounterO;
		public static int auxCounterP;
		private static int[] miniMapBorderColors;
		/// <summary>
		/// Raw layout bytes cached per map id; loadMap grows the array when an id is past its end.
		/// </summary>
		private static byte[][] mapData = new byte[150][];
		/// <summary>
		/// Sheet column heights per zoom level, indexed by lib.mGraphics.zoomLevel in
		/// RefreshTileSheets, so that level must be 0 to 4.
		/// </summary>
		private static int[] grid = new int[]{1, 40, 20, 13, 10};
		/// <summary>
		/// Full and minimap tile sheets indexed by TileStyle; slot 0 is never loaded by loadImage.
		/// </summary>
		private static Image[] map = new Image[5];
		private static Image[] mapMini = new Image[5];
		/// <summary>
		/// Stores the minimap's screen position and size; UpdateViewport and paintMiniMap both read
		/// them, so this should run before either.
		/// </summary>
		public static void SetMiniMapLayout(int x, int y, int w, int h)
		{
			TileMap.miniMapWidth = w;
			TileMap.miniMapHeight = h;
			TileMap.miniMapX = x;
			TileMap.miniMapY = y;
		}
		/// <summary>
		/// Centres the minimap window on the player and clamps it to the map. The player's world
		/// pixel is divided by 12 to give a minimap pixel. Example: map 100 tiles wide (200 minimap
		/// px), miniMapWidth 80, player x 1200 gives 100; that is not above 200 - 40 nor below 40,
		/// so the target is 100 - 40 = 60.
		/// </summary>
		public static void UpdateViewport()
		{
			TileMap.targetScrollX = player.Char.myChar().x / 12;
			TileMap.targetScrollY = player.Char.myChar().y / 12;
			// Past the right-hand limit the window is pinned so its right edge meets the map edge:
			// player x 2100 gives 175 > 160, so the target becomes 200 - 80 = 120.
			if (TileMap.targetScrollX > TileMap.width * TileMap.tileSize - TileMap.miniMapWidth / 2)
			{
				TileMap.targetScrollX = TileMap.width * TileMap.tileSize - TileMap.miniMapWidth;
			}
			else
			{
				if (TileMap.targetScrollX < TileMap.miniMapWidth / 2)
				{
					TileMap.targetScrollX = 0;
				}
				else
				{
					TileMap.targetScrollX -= TileMap.miniMapWidth / 2;
				}
			}
			// Vertical clamping runs in a different order from horizontal: halve-and-subtract
			// first, then cap at the bottom, so the bottom cap is the last word when both apply.
			if (TileMap.targetScrollY < TileMap.miniMapHeight / 2)
			{
				TileMap.targetScrollY = 0;
			}
			else
			{
				TileMap.targetScrollY -= TileMap.miniMapHeight / 2;
			}
			if (TileMap.targetScrollY > TileMap.height * TileMap.tileSize - TileMap.miniMapHeight)
			{
				TileMap.targetScrollY = TileMap.height * TileMap.tileSize - TileMap.miniMapHeight;
			}
		}
		/// <summary>
		/// Eases the drawn scroll toward the target by a quarter of the gap per call, keeping
		/// sixteenths in *Frac so small gaps still close. Example: gap 60 gives step 240, scroll
		/// moves 15, frac 0; next gap 45 gives step 180, scroll moves 11, frac keeps 4. Nothing
		/// moves when the map is smaller than the minimap in both directions.
		/// </summary>
		public static void SmoothScroll()
		{
			if (TileMap.width * TileMap.tileSize >= TileMap.miniMapWidth || TileMap.height * TileMap.tileSize >= TileMap.miniMapHeight)
			{
				if (TileMap.scrollY != TileMap.targetScrollY)
				{
					// Shift binds looser than minus, so this is (target - scroll) * 4, i.e. the
					// gap in sixteenths divided by 4.
					TileMap.scrollYStep = TileMap.targetScrollY - TileMap.scrollY << 2;
					TileMap.scrollYFrac += TileMap.scrollYStep;
					TileMap.scrollY += TileMap.scrollYFrac >> 4;
					// Keeps the low four bits as carry; for a negative gap the arithmetic shift
					// rounds down and the mask still leaves 0 to 15.
					TileMap.scrollYFrac &= 15;
				}
				if (TileMap.scrollX != TileMap.targetScrollX)
				{
					TileMap.scrollXStep = TileMap.targetScrollX - TileMap.scrollX << 2;
					TileMap.scrollXFrac += TileMap.scrollXStep;
					TileMap.scrollX += TileMap.scrollXFrac >> 4;
					TileMap.scrollXFrac &= 15;
				}
			}
		}
		/// <summary>
		/// Drops the reference to the current sheet and forces a collection; RefreshTileSheets must
		/// run before paint uses tileSheet again.
		/// </summary>
		public static void ClearTileSheet()
		{
			TileMap.tileSheet = null;
			GC.Collect();
		}
		/// <summary>
		/// Fills TileFlags from data using the id table for that tile style, then clears the
		/// minimap image so paintMiniMap rebuilds it. Requires loadMap to have allocated data and
		/// TileFlags for the same width and height. Any exception inside, including an index past
		/// the grid, logs an error and exits the game.
		/// </summary>
		public static void BuildTileFlags(int style)
		{
			// Example: a 100 by 30 tile grid gives rWidth 2400 and rHeight 720 world pixels.
			TileMap.rHeight = TileMap.height * TileMap.tileScale;
			TileMap.rWidth = TileMap.width * TileMap.tileScale;
			try
			{
				for (int i = 0; i < TileMap.width * TileMap.height; i++)
				{
					// A tile with an entry in tileLabels always gets bit 2, whatever its id or
					// style.
					if (TileMap.tileLabels != null && TileMap.tileLabels.GetValueOrDefault(i) != null)
					{
						TileMap.TileFlags[i] |= 2;
					}
					if (style == 4)
					{
						if (TileMap.data[i] == 1 || TileMap.data[i] == 2 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 9 || TileMap.data[i] == 10 || TileMap.data[i] == 79 || TileMap.data[i] == 80 || TileMap.data[i] == 13 || TileMap.data[i] == 14 || TileMap.data[i] == 43 || TileMap.data[i] == 44 || TileMap.data[i] == 45 || TileMap.data[i] == 50)
						{
							TileMap.TileFlags[i] |= 2;
						}
						if (TileMap.data[i] == 9 || TileMap.data[i] == 11)
						{
							TileMap.TileFlags[i] |= 4;
						}
						if (TileMap.data[i] == 10 || TileMap.data[i] == 12)
						{
							TileMap.TileFlags[i] |= 8;
						}
						if (TileMap.data[i] == 13 || TileMap.data[i] == 14)
						{
							TileMap.TileFlags[i] |= 1024;
						}
						if (TileMap.data[i] == 76 || TileMap.data[i] == 77)
						{
							TileMap.TileFlags[i] |= 64;
							if (TileMap.data[i] == 78)
							{
								TileMap.TileFlags[i] |= 4096;
							}
						}
					}
					if (style == 1)
					{
						if (TileMap.data[i] == 22)
						{
							// Stores the id minus one, i.e. the sheet index of this tile, for the
							// bottom fill drawn by PaintOverlay.
							TileMap.bottomTile = TileMap.data[i] - 1;
						}
						if (TileMap.data[i] == 1 || TileMap.data[i] == 2 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 7 || TileMap.data[i] == 36 || TileMap.data[i] == 37 || TileMap.data[i] == 54 || TileMap.data[i] == 91 || TileMap.data[i] == 92 || TileMap.data[i] == 93 || TileMap.data[i] == 94 || TileMap.data[i] == 73 || TileMap.data[i] == 74 || TileMap.data[i] == 97 || TileMap.data[i] == 98 || TileMap.data[i] == 116 || TileMap.data[i] == 117 || TileMap.data[i] == 118 || TileMap.data[i] == 120 || TileMap.data[i] == 61)
						{
							TileMap.TileFlags[i] |= 2;
						}
						if (TileMap.data[i] == 2 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 20 || TileMap.data[i] == 21 || TileMap.data[i] == 22 || TileMap.data[i] == 23 || TileMap.data[i] == 36 || TileMap.data[i] == 37 || TileMap.data[i] == 38 || TileMap.data[i] == 39 || TileMap.data[i] == 61)
						{
							TileMap.TileFlags[i] |= 4096;
						}
						if (TileMap.data[i] == 8 || TileMap.data[i] == 9 || TileMap.data[i] == 10 || TileMap.data[i] == 12 || TileMap.data[i] == 13 || TileMap.data[i] == 14 || TileMap.data[i] == 30)
						{
							TileMap.TileFlags[i] |= 16;
						}
						if (TileMap.data[i] == 17)
						{
							TileMap.TileFlags[i] |= 32;
						}
						if (TileMap.data[i] == 18)
						{
							TileMap.TileFlags[i] |= 128;
						}
						if (TileMap.data[i] == 37 || TileMap.data[i] == 38 || TileMap.data[i] == 61)
						{
							TileMap.TileFlags[i] |= 4;
						}
						if (TileMap.data[i] == 36 || TileMap.data[i] == 39 || TileMap.data[i] == 61)
						{
							TileMap.TileFlags[i] |= 8;
						}
						if (TileMap.data[i] == 19)
						{
							TileMap.TileFlags[i] |= 64;
							// The flag of the tile one row above is copied down; for a tile in the
							// top row this index is negative, which throws and lands in the catch
							// that exits.
							if ((TileMap.TileFlags[i - TileMap.width] & 4096) == 4096)
							{
								TileMap.TileFlags[i] |= 4096;
							}
						}
						if (TileMap.data[i] == 35)
						{
							TileMap.TileFlags[i] |= 2048;
						}
						if (TileMap.data[i] == 7)
						{
							TileMap.TileFlags[i] |= 1024;
						}
						if (TileMap.data[i] == 32 || TileMap.data[i] == 33 || TileMap.data[i] == 34)
						{
							TileMap.TileFlags[i] |= 256;
						}
					}
					if (style == 2)
					{
						if (TileMap.data[i] == 22 || TileMap.data[i] == 103 || TileMap.data[i] == 111)
						{
							TileMap.bottomTile = TileMap.data[i] - 1;
						}
						if (TileMap.data[i] == 1 || TileMap.data[i] == 2 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 7 || TileMap.data[i] == 36 || TileMap.data[i] == 37 || TileMap.data[i] == 54 || TileMap.data[i] == 61 || TileMap.data[i] == 73 || TileMap.data[i] == 76 || TileMap.data[i] == 77 || TileMap.data[i] == 78 || TileMap.data[i] == 79 || TileMap.data[i] == 82 || TileMap.data[i] == 83 || TileMap.data[i] == 98 || TileMap.data[i] == 99 || TileMap.data[i] == 100 || TileMap.data[i] == 102 || TileMap.data[i] == 103 || TileMap.data[i] == 108 || TileMap.data[i] == 109 || TileMap.data[i] == 110 || TileMap.data[i] == 112 || TileMap.data[i] == 113 || TileMap.data[i] == 116 || TileMap.data[i] == 117 || TileMap.data[i] == 125 || TileMap.data[i] == 126 || TileMap.data[i] == 127 || TileMap.data[i] == 129 || TileMap.data[i] == 130)
						{
							TileMap.TileFlags[i] |= 2;
						}
						if (TileMap.data[i] == 1 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 20 || TileMap.data[i] == 21 || TileMap.data[i] == 22 || TileMap.data[i] == 23 || TileMap.data[i] == 36 || TileMap.data[i] == 37 || TileMap.data[i] == 38 || TileMap.data[i] == 39 || TileMap.data[i] == 55 || TileMap.data[i] == 109 || TileMap.data[i] == 111 || TileMap.data[i] == 112 || TileMap.data[i] == 113 || TileMap.data[i] == 114 || TileMap.data[i] == 115 || TileMap.data[i] == 116 || TileMap.data[i] == 127 || TileMap.data[i] == 129 || TileMap.data[i] == 130)
						{
							TileMap.TileFlags[i] |= 4096;
						}
						if (TileMap.data[i] == 8 || TileMap.data[i] == 9 || TileMap.data[i] == 10 || TileMap.data[i] == 12 || TileMap.data[i] == 13 || TileMap.data[i] == 14 || TileMap.data[i] == 30 || TileMap.data[i] == 135)
						{
							TileMap.TileFlags[i] |= 16;
						}
						if (TileMap.data[i] == 17)
						{
							TileMap.TileFlags[i] |= 32;
						}
						if (TileMap.data[i] == 18)
						{
							TileMap.TileFlags[i] |= 128;
						}
						if (TileMap.data[i] == 61 || TileMap.data[i] == 37 || TileMap.data[i] == 38 || TileMap.data[i] == 127 || TileMap.data[i] == 130 || TileMap.data[i] == 131)
						{
							TileMap.TileFlags[i] |= 4;
						}
						if (TileMap.data[i] == 61 || TileMap.data[i] == 36 || TileMap.data[i] == 39 || TileMap.data[i] == 127 || TileMap.data[i] == 129 || TileMap.data[i] == 132)
						{
							TileMap.TileFlags[i] |= 8;
						}
						if (TileMap.data[i] == 19)
						{
							TileMap.TileFlags[i] |= 64;
							if ((TileMap.TileFlags[i - TileMap.width] & 4096) == 4096)
							{
								TileMap.TileFlags[i] |= 4096;
							}
						}
						if (TileMap.data[i] == 134)
						{
							TileMap.TileFlags[i] |= 64;
							if ((TileMap.TileFlags[i - TileMap.width] & 4096) == 4096)
							{
								TileMap.TileFlags[i] |= 4096;
							}
						}
						if (TileMap.data[i] == 35)
						{
							TileMap.TileFlags[i] |= 2048;
						}
						if (TileMap.data[i] == 7)
						{
							TileMap.TileFlags[i] |= 1024;
						}
						if (TileMap.data[i] == 32 || TileMap.data[i] == 33 || TileMap.data[i] == 34)
						{
							TileMap.TileFlags[i] |= 256;
						}
						if (TileMap.data[i] == 61 || TileMap.data[i] == 127)
						{
							TileMap.TileFlags[i] |= 8192;
						}
					}
					if (style == 3)
					{
						if (TileMap.data[i] == 12 || TileMap.data[i] == 51 || TileMap.data[i] == 88 || TileMap.data[i] == 116 || TileMap.data[i] == 128)
						{
							TileMap.bottomTile = TileMap.data[i] - 1;
						}
						if (TileMap.data[i] == 109 || TileMap.data[i] == 110)
						{
							// Unlike the other ids, these store the id itself, so the sheet index
							// one past the tile is used for the bottom fill.
							TileMap.bottomTile = TileMap.data[i];
						}
						if (TileMap.data[i] == 1 || TileMap.data[i] == 2 || TileMap.data[i] == 3 || TileMap.data[i] == 4 || TileMap.data[i] == 5 || TileMap.data[i] == 6 || TileMap.data[i] == 7 || TileMap.data[i] == 11 || TileMap.data[i] == 14 || TileMap.data[i] == 17 || TileMap.data[i] == 43 || TileMap.data[i] == 51 || TileMap.data[i] == 63 || TileMap.data[i] == 65 || TileMap.data[i] == 67 || TileMap.data[i] == 68 || TileMap.data[i] == 71 || TileMap.data[i] == 72 || TileMap.data[i] == 83 || TileMap.data[i] == 84 || TileMap.data[i] == 85 || TileMap.data[i] == 87 || TileMap.data[i] == 91 || TileMap.data[i] == 94 || TileMap.data[i] == 97 || TileMap.data[i] == 98 || TileMap.data[i] == 106 || TileMap.data[i] == 107 || TileMap.data[i] == 111 || TileMap.data[i] == 113 || TileMap.data[i] == 117 || TileMap.data[i] == 118 || TileMap.data[i] == 119 || TileMap.data[i] == 125 || TileMap.data[i] == 126 || TileMap.data[i] == 129 || TileMap.data[i] == 130 || TileMap.data[i] == 131 || TileMap.data[i] == 133 || TileMap.data[i] == 136 || TileMap.data[i] == 138 || TileMap.data[i] == 139 || TileMap.data[i] == 142)
						{
							TileMap.TileFlags[i] |= 2;
						}
						if (TileMap.data[i] == 124 || TileMap.data[i] == 116 || TileMap.data[i] == 123 || TileMap.data[i] == 44 || TileMap.data[i] == 12 || TileMap.data[i] == 15 || TileMap.data[i] == 16 || TileMap.data[i] == 45 || TileMap.data[i] == 10 || TileMap.data[i] == 9)
						{
							TileMap.TileFlags[i] |= 4096;
						}
						if (TileMap.data[i] == 23)
						{
							TileMap.TileFlags[i] |= 32;
						}
						if (TileMap.data[i] == 24)
						{
							TileMap.TileFlags[i] |= 128;
						}
						if (TileMap.data[i] == 6 || TileMap.data[i] == 15 || TileMap.data[i] == 51 || TileMap.data[i] == 95 || TileMap.data[i] == 97 || TileMap.data[i] == 106 || TileMap.data[i] == 111 || TileMap.data[i] == 123 || TileMap.data[i] == 125 || TileMap.data[i] == 138 || TileMap.data[i] == 140)
						{
							TileMap.TileFlags[i] |= 4;
						}
						if (TileMap.data[i] == 7 || TileMap.data[i] == 16 || TileMap.data[i] == 51 || TileMap.data[i] == 96 || TileMap.data[i] == 98 || TileMap.data[i] == 107 || TileMap.data[i] == 111 || TileMap.data[i] == 124 || TileMap.data[i] == 126 || TileMap.data[i] == 139 || TileMap.data[i] == 141)
						{
							TileMap.TileFlags[i] |= 8;
						}
						if (TileMap.data[i] == 25)
						{
							TileMap.TileFlags[i] |= 64;
							if ((TileMap.TileFlags[i - TileMap.width] & 4096) == 4096)
							{
								TileMap.TileFlags[i] |= 4096;
							}
						}
						if (TileMap.data[i] == 34)
						{
							TileMap.TileFlags[i] |= 2048;
						}
						if (TileMap.data[i] == 17)
						{
							TileMap.TileFlags[i] |= 1024;
						}
						if (TileMap.data[i] == 33 || TileMap.data[i] == 103 || TileMap.data[i] == 104 || TileMap.data[i] == 105 || TileMap.data[i] == 26 || TileMap.data[i] == 33)
						{
							TileMap.TileFlags[i] |= 256;
						}
						if (TileMap.data[i] == 51 || TileMap.data[i] == 111 || TileMap.data[i] == 68)
						{
							TileMap.TileFlags[i] |= 8192;
						}
						if (TileMap.data[i] == 82 || TileMap.data[i] == 110 || TileMap.data[i] == 143)
						{
							TileMap.TileFlags[i] |= 16384;
						}
						if (TileMap.data[i] == 113)
						{
							TileMap.TileFlags[i] |= 65536;
						}
						if (TileMap.data[i] == 142)
						{
							TileMap.TileFlags[i] |= 32768;
						}
						if (TileMap.data[i] == 40 || TileMap.data[i] == 41)
						{
							TileMap.TileFlags[i] |= 131072;
						}
						if (TileMap.data[i] == 110)
						{
							TileMap.TileFlags[i] |= 262144;
						}
						if (TileMap.data[i] == 143)
						{
							TileMap.TileFlags[i] |= 524288;
						}
					}
				}
				// Setting the cached minimap image to null makes paintMiniMap draw it again from
				// the new grid.
				TileMap.mapImg = null;
				// The id sets below are the same as the first two in PlayAmbientMusic, so the
				// effect added here and the ambient sound there go to the same areas.
				if (!main.CCanvas.isLowGraphics)
				{
					// mapID <= 4 already covers 0 and every negative id.
					if (TileMap.mapID == 0 || TileMap.mapID <= 4 || TileMap.mapID >= 16 && TileMap.mapID <= 18 || TileMap.mapID >= 24 && TileMap.mapID <= 27 || TileMap.mapID == 22 || TileMap.mapID == 33 || TileMap.mapID == 34 || TileMap.mapID == 38 || TileMap.mapID == 57 || TileMap.mapID == 58 || TileMap.mapID == 60 || TileMap.mapID == 68 || TileMap.mapID >= 70 && TileMap.mapID <= 75 || TileMap.mapID == 81)
					{
						effect.Effect.weatherEffects.Add(new effect.WeatherEffect(1, 10));
					}
					if (TileMap.mapID >= 39 && TileMap.mapID <= 44 || TileMap.mapID >= 46 && TileMap.mapID <= 48 || TileMap.mapID == 56 || TileMap.mapID >= 62 && TileMap.mapID <= 65)
					{
						effect.Effect.weatherEffects.Add(new effect.WeatherEffect(3, lib.CRes.nextInt(150, 200)));
					}
				}
			}
			catch (Exception e)
			{
				SupportClass.WriteLine("Error Load Map");
				SupportClass.WriteStackTrace(e);
				main.GameMidlet.Instance.exit();
			}
		}
		/// <summary>
		/// Draws the visible tile rows and columns from screen.GameScr.camX/camY up to (but not
		/// including) GameScr.width/height, which are used here as tile indices. Tiles with bit 256
		/// are skipped here and drawn later by PaintOverlay. Style-specific cases draw animated or
		/// replacement sprites and continue; anything not handled falls through to the general
		/// drawing at the end.
		/// </summary>
		public static void paint(lib.mGraphics g)
		{
			for (int i = screen.GameScr.camX; i < screen.GameScr.camXEnd; i++)
			{
				for (int j = screen.GameScr.camY; j < screen.GameScr.camYEnd; j++)
				{
					// Sheet index is id - 1, so an empty tile gives -1 and is never drawn by the
					// general path.
					int index = TileMap.data[j * TileMap.width + i] - 1;
					if ((TileMap.GetFlags(i, j) & 256) == 256)
					{
						continue;
					}
					if (TileMap.TileStyle == 4 && (TileMap.GetFlags(i, j) & 64) == 64)
					{
						// The row variable is reused: first it holds the row above, then the
						// sprite index of the tile there, which picks what to show under the water
						// surface.
						index = j - 1;
						if ((index = TileMap.data[index * TileMap.width + i] - 1) == 15)
						{
							// Sheet position follows the column-major rule: index 17 with nGrid 40
							// gives x = 0 and y = 17 * 24 = 408.
							g.drawRegion(TileMap.tileSheet, 17 / TileMap.nGrid * TileMap.tileScale, 17 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
							continue;
						}
						if (index == 5)
						{
							g.drawRegion(TileMap.tileSheet, 7 / TileMap.nGrid * TileMap.tileScale, 7 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
							continue;
						}
						if (index == 18 || index == 22 || index == 15)
						{
							g.drawRegion(TileMap.tileSheet, 17 / TileMap.nGrid * TileMap.tileScale, 17 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
							continue;
						}
						if (index == 44 || index == 52 || index == 51)
						{
							g.drawRegion(TileMap.tileSheet, 56 / TileMap.nGrid * TileMap.tileScale, 56 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
							continue;
						}
						if (index == 24 || index == 23 || index == 20 || index == 21 || index == 19 || index == 12 || index == 13 || index == -1)
						{
							continue;
						}
						// Example: index 45 with nGrid 40 gives source x = 1 * 24 = 24 and y = 5 *
						// 24 = 120.
						int sheetCol = index / TileMap.nGrid;
						int sheetRow = index % TileMap.nGrid;
						g.drawRegion(TileMap.tileSheet, sheetCol * TileMap.tileScale, sheetRow * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
					}
					else
					{
						if (TileMap.TileStyle == 1)
						{
							if ((TileMap.GetFlags(i, j) & 32) == 32)
							{
								// Four 24-pixel frames stacked vertically; nRun % 4 moves to the
								// next frame every tick.
								g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 4), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
								continue;
							}
							if ((TileMap.GetFlags(i, j) & 64) == 64 || (TileMap.GetFlags(i, j) & 2048) == 2048)
							{
								if ((TileMap.GetFlags(i, j - 1) & 32) == 32)
								{
									g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 4), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									continue;
								}
								// GetFlags returns 1000 above the top row, and 1000 has bits 8,
								// 32, 64, 128, 256 and 512 set, so a top-row tile reads as having
								// a bit-32 tile above it and draws the waterfall.
								if ((TileMap.GetFlags(i, j - 1) & 4096) == 4096)
								{
									g.drawRegion(TileMap.tileSheet, 21 / TileMap.nGrid * TileMap.tileScale, 21 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									continue;
								}
							}
						}
						else
						{
							if (TileMap.TileStyle == 2)
							{
								if ((TileMap.GetFlags(i, j) & 32) == 32)
								{
									// (nRun % 8) >> 1 gives frames 0,0,1,1,2,2,3,3, so this
									// animation runs at half the speed of the style 1 one.
									g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 8 >> 1), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									continue;
								}
								if (index == 17)
								{
									g.drawRegion(TileMap.topWaterfall, 0, 24 * (main.CCanvas.nRun % 8 >> 1), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									continue;
								}
								if (index == 133)
								{
									g.drawRegion(TileMap.tileSheet, 132 / TileMap.nGrid * TileMap.tileScale, 132 % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									continue;
								}
								if ((TileMap.GetFlags(i, j) & 64) == 64 || (TileMap.GetFlags(i, j) & 2048) == 2048)
								{
									if ((TileMap.GetFlags(i, j - 1) & 32) == 32)
									{
										g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 4), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
										continue;
									}
									if ((TileMap.GetFlags(i, j - 1) & 4096) == 4096)
									{
										// GetTile returns the raw id (not id - 1), so these
										// comparisons are against ids and the chosen values are
										// sheet indexes; other ids of 40 or more from two rows up
										// are drawn using the id value unchanged.
										if ((index = TileMap.GetTile(i, j - 1)) == 55)
										{
											index = 54;
										}
										else if (index == 19 || index == 35)
										{
											if ((index = TileMap.GetTile(i, j - 2)) == 55)
											{
												index = 54;
											}
											else if (index < 40)
											{
												index = 21;
											}
										}
										else if (index < 40)
										{
											index = 21;
										}
										else
										{
											index = 110;
										}
										int sheetCol = index / TileMap.nGrid;
										int sheetRow = index % TileMap.nGrid;
										g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * 24, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
										continue;
									}
								}
							}
							else
							{
								if (TileMap.TileStyle == 3)
								{
									if ((TileMap.GetFlags(i, j) & 32) == 32)
									{
										g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 8 >> 1), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
										continue;
									}
									if (index == 23)
									{
										g.drawRegion(TileMap.topWaterfall, 0, 24 * (main.CCanvas.nRun % 8 >> 1), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
										continue;
									}
									if ((TileMap.GetFlags(i, j) & 64) == 64 || (TileMap.GetFlags(i, j) & 2048) == 2048)
									{
										if ((TileMap.GetFlags(i, j - 1) & 32) == 32)
										{
											g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 4), 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
											continue;
										}
										if ((TileMap.GetFlags(i, j - 1) & 4096) == 4096)
										{
											// An id-25 tile above is looked through to the tile
											// two rows up; 45 is drawn as 44, then one is
											// subtracted to turn the id into a sheet index.
											// Example: id 12 above gives index 11.
											if ((index = TileMap.GetTile(i, j - 1)) == 25)
											{
												index = TileMap.GetTile(i, j - 2);
											}
											if (index == 45)
											{
												index = 44;
											}
											index--;
											int sheetCol = index / TileMap.nGrid;
											int sheetRow = index % TileMap.nGrid;
											g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * 24, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
											continue;
										}
									}
								}
							}
						}
						// Bit 16 tiles are shifted horizontally by scaling their offset from
						// screen.GameScr.cmx + halfWidth by 22/24. Example: tileScale 24, column 10 and
						// both values 0 give offset 240 and x = 22 * 240 / 24 = 220, 20 pixels
						// left of the grid position.
						if ((TileMap.GetFlags(i, j) & 16) == 16)
						{
							TileMap.waveOffset = i * TileMap.tileScale - screen.GameScr.cmx - screen.GameScr.halfWidth;
							TileMap.waveX = (TileMap.tileScale - 2) * TileMap.waveOffset / TileMap.tileScale + screen.GameScr.halfWidth;
							int sheetCol = index / TileMap.nGrid;
							int sheetRow = index % TileMap.nGrid;
							g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * TileMap.tileScale, 24, 24, 0, TileMap.waveX + screen.GameScr.cmx, j * TileMap.tileScale, 0);
						}
						else
						{
							if (index != -1)
							{
								// Bit 512 tiles, set by SetBlocked, are drawn one pixel lower,
								// with their top pixel row repeated at the normal position to fill
								// the gap.
								if ((TileMap.GetFlags(i, j) & 512) == 512)
								{
									int sheetCol = index / TileMap.nGrid;
									int sheetRow = index % TileMap.nGrid;
									g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * TileMap.tileScale, 24, 1, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
									g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale + 1, 0);
								}
								else
								{
									int sheetCol = index / TileMap.nGrid;
									int sheetRow = index % TileMap.nGrid;
									g.drawRegion(TileMap.tileSheet, sheetCol * 24, sheetRow * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Draws the minimap frame, the cached whole-map image, the player and party markers. The
		/// map image is rebuilt only when missing or its texture was disposed, for example after
		/// BuildTileFlags cleared it. Nothing is drawn when main.CCanvas.width is 176 or less.
		/// </summary>
		public static void paintMiniMap(lib.mGraphics g)
		{
			if (main.CCanvas.width <= 176)
			{
				return;
			}
			if (TileMap.mapImg == null || ((GraphicsResource)TileMap.mapImg.Texture).IsDisposed)
			{
				// One tileSize square per tile, so a 100 by 30 grid gives a 200 by 60 image.
				TileMap.mapImg = Image.createImage(TileMap.width * TileMap.tileSize, TileMap.height * TileMap.tileSize);
				lib.mGraphics g2 = TileMap.mapImg.Graphics;
				// Begin, End and ResetTarget bracket the drawing into the image's own surface;
				// without ResetTarget later drawing would stay aimed at this image.
				g2.Surface.Begin();
				g2.setColor(0);
				g2.fillRect(0, 0, TileMap.width * TileMap.tileSize, TileMap.height * TileMap.tileSize);
				for (int i = 0; i < TileMap.width; i++)
				{
					for (int j = 0; j < TileMap.height; j++)
					{
						int index = TileMap.data[j * TileMap.width + i] - 1;
						if (index != -1)
						{
							// The minimap sheet is one column of tileSize squares, so index 30
							// with tileSize 2 is read from y = 60.
							g2.drawRegion(TileMap.miniTileSheet, 0, index * TileMap.tileSize, TileMap.tileSize, TileMap.tileSize, 0, i * TileMap.tileSize, j * TileMap.tileSize, 0);
						}
					}
				}
				g2.Surface.End();
				g2.Surface.ResetTarget();
			}
			lib.CRes.resetTranslate(g);
			g.translate(TileMap.miniMapX + 1, TileMap.miniMapY + 2);
			g.setColor(0);
			g.fillRect(-2, -2, TileMap.miniMapWidth + 2, TileMap.miniMapHeight);
			g.setClip(-2, -2, TileMap.miniMapWidth + 4, TileMap.miniMapHeight + 4);
			// Two one-pixel borders, each pass one pixel further in, coloured from
			// miniMapBorderColors set in the static constructor.
			for (int i = 0; i < 2; i++)
			{
				g.setColor(TileMap.miniMapBorderColors[i]);
				g.drawRect(i - 2, i - 2, TileMap.miniMapWidth + 2 - (i << 1), TileMap.miniMapHeight - (i << 1));
			}
			g.setClip(0, 0, TileMap.miniMapWidth - 2, TileMap.miniMapHeight - 3);
			// The scroll offset is applied only when the map image is bigger than the minimap in
			// some direction; otherwise the image sits at the frame's top-left corner.
			if (TileMap.mapImg.Width > TileMap.miniMapWidth || TileMap.mapImg.Height > TileMap.miniMapHeight)
			{
				g.translate(-TileMap.scrollX, -TileMap.scrollY);
			}
			g.drawImage(TileMap.mapImg, 0, 0, 0);
			// Same /12 conversion as UpdateViewport, so the marker lines up with the scrolled
			// image coordinates.
			int x = player.Char.myChar().x / 12;
			int y = player.Char.myChar().y / 12;
			// A 5x5 square in white (0xFFFFFF) with a 3x3 red (0xFF0000) centre marks the player.
			g.setColor(16777215);
			g.fillRect(x - 2, y - 2, 5, 5);
			g.setColor(16711680);
			g.fillRect(x - 1, y - 1, 3, 3);
			for (int i = 0; i < screen.GameScr.groupMems.Count; i++)
			{
				model.GroupMem mem = screen.GameScr.groupMems[i];
				// Members with no character, and the entry for the local player, are skipped so
				// the player is marked only once.
				if (mem.chaz != null && mem.chaz != player.Char.myChar())
				{
					int memX = mem.chaz.x / 12;
					int memY = mem.chaz.y / 12;
					// Members outside the visible window are pinned to its edge, so they stay
					// visible along the border.
					if (memX < TileMap.scrollX)
					{
						memX = TileMap.scrollX;
					}
					if (memY < TileMap.scrollY)
					{
						memY = TileMap.scrollY;
					}
					if (memX > TileMap.scrollX + TileMap.miniMapWidth)
					{
						memX = TileMap.scrollX + TileMap.miniMapWidth;
					}
					if (memY > TileMap.scrollY + TileMap.miniMapHeight)
					{
						memY = TileMap.scrollY + TileMap.miniMapHeight;
					}
					// The marker is drawn on 8 of every 10 ticks, so party members blink while the
					// player marker stays steady.
					if (main.CCanvas.nRun % 10 < 8)
					{
						g.setColor(16777215);
						g.fillRect(memX - 2, memY - 2, 5, 5);
						g.setColor(65280);
						g.fillRect(memX - 1, memY - 1, 3, 3);
					}
				}
			}
			lib.CRes.resetTranslate(g);
			if (main.CCanvas.isTouch)
			{
				g.drawImage(screen.GameScr.miniMapFrame, TileMap.miniMapX - 1, TileMap.miniMapY, 0);
			}
		}
		/// <summary>
		/// Draws what must appear in front of the tiles: water images for bit 2048 and bit 64
		/// tiles, and the bit-256 tiles that paint skipped. Then, when the view reaches the bottom
		/// of the map, it repeats the second-to-last row's sprite four rows downward. Nothing is
		/// drawn while main.CCanvas.isLowGraphics is set.
		/// </summary>
		public static void PaintOverlay(lib.mGraphics g)
		{
			if (main.CCanvas.isLowGraphics)
			{
				return;
			}
			for (int i = screen.GameScr.camX; i < screen.GameScr.camXEnd; i++)
			{
				for (int j = screen.GameScr.camY; j < screen.GameScr.camYEnd; j++)
				{
					Image water;
					if (TileMap.TileStyle == 4)
					{
						water = TileMap.waterSurfaceAlt;
					}
					else
					{
						water = TileMap.waterSurface;
					}
					if ((TileMap.GetFlags(i, j) & 2048) == 2048)
					{
						g.drawImage(TileMap.underwater, i * TileMap.tileScale, j * TileMap.tileScale, 0);
					}
					if ((TileMap.GetFlags(i, j) & 64) == 64)
					{
						// (nRun % 8) >> 2 alternates between two frames, each shown for four
						// ticks.
						g.drawRegion(water, 0, (main.CCanvas.nRun % 8 >> 2) * 24, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
					}
					if ((TileMap.GetFlags(i, j) & 256) == 256)
					{
						int index = TileMap.data[j * TileMap.width + i] - 1;
						g.drawRegion(TileMap.tileSheet, index / TileMap.nGrid * TileMap.tileScale, index % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, j * TileMap.tileScale, 0);
					}
				}
			}
			// The bottom fill runs only outside style 4, with both main.CCanvas flags set, and
			// when the visible rows reach at least height - 2.
			if (TileMap.TileStyle == 4 || !main.CCanvas.isTouch || !main.CCanvas.isDrawGround || screen.GameScr.camYEnd < TileMap.height - 2)
			{
				return;
			}
			for (int i = screen.GameScr.camX; i < screen.GameScr.camXEnd; i++)
			{
				// Example: height 30 gives row 28, and the copies go to rows 29 to 32, past the
				// last grid row.
				int j = TileMap.height - 2;
				int index = TileMap.data[j * TileMap.width + i] - 1;
				if ((TileMap.GetFlags(i, j) & 32) == 32)
				{
					for (int k = 1; k <= 4; k++)
					{
						g.drawRegion(TileMap.waterfall, 0, 24 * (main.CCanvas.nRun % 4), 24, 24, 0, i * TileMap.tileScale, (j + k) * TileMap.tileScale, 0);
					}
				}
				else
				{
					if (TileMap.mapID == 64)
					{
						TileMap.bottomTile = 115;
					}
					// Bit 2 and bit 64 tiles in that row are replaced by bottomTile; others repeat
					// their own sprite.
					if ((TileMap.GetFlags(i, j) & 2) == 2 || (TileMap.GetFlags(i, j) & 64) == 64)
					{
						index = TileMap.bottomTile;
					}
					if (index >= 0)
					{
						for (int k = 1; k <= 4; k++)
						{
							g.drawRegion(TileMap.tileSheet, index / TileMap.nGrid * TileMap.tileScale, index % TileMap.nGrid * TileMap.tileScale, 24, 24, 0, i * TileMap.tileScale, (j + k) * TileMap.tileScale, 0);
						}
					}
				}
			}
		}
		/// <summary>
		/// Reads the raw id at tile (col, row). An out-of-range index is caught and
		/// gives 1000. A negative column with a valid row does not throw but reads the end of the
		/// previous row: column -1, row 5 gives the last tile of row 4.
		/// </summary>
		private static int GetTile(int col, int row)
		{
			try
			{
				return TileMap.data[row * TileMap.width + col];
			}
			catch (Exception)
			{
				return 1000;
			}
		}
		/// <summary>
		/// Like GetTile but for flags; the 1000 returned off the grid has bits 8, 32, 64, 128, 256
		/// and 512 set, which callers testing those bits treat as present.
		/// </summary>
		private static int GetFlags(int col, int row)
		{
			try
			{
				return TileMap.TileFlags[row * TileMap.width + col];
			}
			catch (Exception)
			{
				return 1000;
			}
		}
		/// <summary>
		/// Flags of the tile under world pixel (x, y). Example: (50, 100) with tileScale 24
		/// is tile (2, 4). Division truncates toward zero, so pixels -1 to -23 fall in tile 0. Past
		/// either end of the grid it returns 1000, which lacks bit 2; a column off a side reads the
		/// neighbouring row, as in GetTile.
		/// </summary>
		public static int get(int x, int y)
		{
			try
			{
				return TileMap.TileFlags[y / TileMap.tileScale * TileMap.width + x / TileMap.tileScale];
			}
			catch (Exception)
			{
				return 1000;
			}
		}
		/// <summary>
		/// True only if every bit in flags is set on the tile under the pixel; off the grid it is
		/// false rather than 1000.
		/// </summary>
		public static bool HasFlag(int x, int y, int flags)
		{
			try
			{
				return (TileMap.TileFlags[y / TileMap.tileScale * TileMap.width + x / TileMap.tileScale] & flags) == flags;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Sets bit 512 on the tile under the pixel, which makes paint draw it one pixel lower; no
		/// range check, so a pixel off the grid throws to the caller.
		/// </summary>
		public static void SetBlocked(int x, int y, int unused)
		{
			TileMap.TileFlags[y / TileMap.tileScale * TileMap.width + x / TileMap.tileScale] |= 512;
		}
		/// <summary>
		/// Clears only bit 512, leaving the tile's other flags as BuildTileFlags set them.
		/// </summary>
		public static void ClearBlocked(int x, int y, int unused)
		{
			TileMap.TileFlags[y / TileMap.tileScale * TileMap.width + x / TileMap.tileScale] &= ~512;
		}
		/// <summary>
		/// Rounds a pixel down to its tile's left or top edge: 50 becomes 48. Negative values
		/// truncate toward zero, so -10 becomes 0.
		/// </summary>
		public static int SnapToTile(int pixel)
		{
			return pixel / TileMap.tileScale * TileMap.tileScale;
		}
		public static int SnapToTile2(int pixel)
		{
			return pixel / TileMap.tileScale * TileMap.tileScale;
		}
		/// <summary>
		/// Copies the whole bundled resource for this map id into mapData. Ids 0, 56 and above 72
		/// are skipped, and any read failure is swallowed, so the slot stays null and a later
		/// loadMap() for that id fails.
		/// </summary>
		private static void loadMapData(int map)
		{
			if (map == 0 || map == 56 || map > 72)
			{
				return;
			}
			try
			{
				lib.MyDataInputStream ds = new lib.MyDataInputStream(lib.Rms.getResourceAsStream("/map/" + map));
				TileMap.mapData[map] = new byte[ds.available()];
				ds.readFully(TileMap.mapData[map]);
				ds.close();
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Caches the rest of the stream as this map's raw bytes, then parses it: one byte width,
		/// one byte height, then width * height one-byte tile ids in row-major order. mapID must
		/// already be set. Errors are only logged, so a failure can leave width, height and data
		/// partly updated.
		/// </summary>
		public static void loadMap(lib.MyDataInputStream ds)
		{
			try
			{
				if (TileMap.mapData.Length <= TileMap.mapID)
				{
					// Grows the cache with ten spare slots past mapID, copying existing entries so
					// other maps stay cached.
					byte[][] newData = new byte[TileMap.mapID + 10][];
					Array.Copy(TileMap.mapData, 0, newData, 0, TileMap.mapData.Length);
					TileMap.mapData = newData;
				}
				// The position is saved and restored so the same bytes can be both cached and
				// parsed.
				long read = ds.Position;
				TileMap.mapData[TileMap.mapID] = new byte[ds.available()];
				ds.read(TileMap.mapData[TileMap.mapID], 0, TileMap.mapData[TileMap.mapID].Length);
				ds.Position = read;
				TileMap.width = ds.readUnsignedByte();
				TileMap.height = ds.readUnsignedByte();
				TileMap.data = new ushort[TileMap.width * TileMap.height];
				for (int i = 0; i < TileMap.data.Length; i++)
				{
					TileMap.data[i] = (ushort)ds.readUnsignedByte();
				}
				// Flags start at zero; BuildTileFlags must run before anything reads them.
				TileMap.TileFlags = new int[TileMap.data.Length];
			}
			catch (Exception e)
			{
				SupportClass.WriteStackTrace(e);
			}
		}
		/// <summary>
		/// Parses the cached bytes for the current mapID in the same layout as loadMap(ds); the
		/// slot must be filled first, by loadMapData or loadMap(ds), or this throws.
		/// </summary>
		public static void loadMap()
		{
			SupportClass.WriteLine("Load Map" + TileMap.mapID);
			lib.MyDataInputStream ds = new lib.MyDataInputStream(new System.IO.MemoryStream(TileMap.mapData[TileMap.mapID]));
			TileMap.width = ds.readUnsignedByte();
			TileMap.height = ds.readUnsignedByte();
			TileMap.data = new ushort[TileMap.width * TileMap.height];
			for (int i = 0; i < TileMap.data.Length; i++)
			{
				TileMap.data[i] = (ushort)ds.readUnsignedByte();
			}
			TileMap.TileFlags = new int[TileMap.data.Length];
			ds.close();
		}
		/// <summary>
		/// Preloads bundled layouts for ids 1 to 72 and the tile sheets for styles 1 to 4 with
		/// their minimap sheets, plus the water and waterfall images that paint and PaintOverlay
		/// animate.
		/// </summary>
		public static void loadImage()
		{
			for (int i = 1; i < 73; i++)
			{
				TileMap.loadMapData(i);
			}
			for (int i = 1; i < TileMap.map.Length; i++)
			{
				TileMap.map[i] = main.CCanvas.loadImage("/t/" + i + ".png");
				TileMap.mapMini[i] = main.CCanvas.loadImage("/t/mini_" + i + ".png");
			}
			TileMap.underwater = main.CCanvas.loadImage("/t/uwt.png");
			TileMap.waterfall = main.CCanvas.loadImage("/t/wtf.png");
			TileMap.topWaterfall = main.CCanvas.loadImage("/t/twtf.png");
			TileMap.waterSurface = main.CCanvas.loadImage("/t/wts.png");
			TileMap.waterSurfaceAlt = main.CCanvas.loadImage("/t/wts1.png");
		}
		/// <summary>
		/// Picks nGrid for the current zoom level and the full and minimap sheets for TileStyle;
		/// must run after TileStyle is set and before drawing, since paint reads tileSheet and
		/// nGrid.
		/// </summary>
		public static void RefreshTileSheets()
		{
			TileMap.tileSheet = null;
			GC.Collect();
			// zoomLevel indexes grid directly, so it must be 0 to 4.
			TileMap.nGrid = TileMap.grid[lib.mGraphics.zoomLevel];
			TileMap.tileSheet = TileMap.map[TileMap.TileStyle];
			TileMap.miniTileSheet = TileMap.mapMini[TileMap.TileStyle];
		}
		/// <summary>
		/// Starts the area's track only when mapID differs from preMapId, stopping everything
		/// first; areas not listed are left silent. This method never updates preMapId.
		/// </summary>
		public static void PlayMapMusic()
		{
			if (TileMap.preMapId != TileMap.mapID)
			{
				lib.Music.stopAll();
				switch (TileMap.mapID)
				{
				case 1:
					lib.Music.play(10, 8f);
					break;
				case 10:
					lib.Music.play(8, 8f);
					break;
				case 17:
					lib.Music.play(3, 8f);
					break;
				case 22:
					lib.Music.play(2, 8f);
					break;
				case 27:
					lib.Music.play(9, 8f);
					break;
				case 32:
					lib.Music.play(5, 8f);
					break;
				case 38:
					lib.Music.play(4, 8f);
					break;
				case 43:
					lib.Music.play(7, 8f);
					break;
				case 48:
					lib.Music.play(6, 8f);
					break;
				case 72:
					lib.Music.play(11, 8f);
					break;
				}
			}
		}
		/// <summary>
		/// Plays an ambient sound once every 700 ticks of main.CCanvas.nRun, choosing by which set
		/// mapID falls in; the first matching set wins.
		/// </summary>
		public static void PlayAmbientMusic()
		{
			if (main.CCanvas.nRun % 700 == 0)
			{
				if (TileMap.mapID == 0 || TileMap.mapID <= 4 || TileMap.mapID >= 16 && TileMap.mapID <= 18 || TileMap.mapID >= 24 && TileMap.mapID <= 27 || TileMap.mapID == 22 || TileMap.mapID == 33 || TileMap.mapID == 34 || TileMap.mapID == 38 || TileMap.mapID == 57 || TileMap.mapID == 58 || TileMap.mapID == 60 || TileMap.mapID == 68 || TileMap.mapID >= 70 && TileMap.mapID <= 75 || TileMap.mapID == 81)
				{
					lib.Music.play(15, 4f);
				}
				else if (TileMap.mapID >= 39 && TileMap.mapID <= 44 || TileMap.mapID >= 46 && TileMap.mapID <= 48 || TileMap.mapID == 56 || TileMap.mapID >= 62 && TileMap.mapID <= 65)
				{
					lib.Music.play(12, 4f);
				}
				else if (TileMap.mapID == 29 || TileMap.mapID == 35)
				{
					lib.Music.play(13, 8f);
				}
				else if (TileMap.mapID == 50 || TileMap.mapID == 51 || TileMap.mapID == 52)
				{
					lib.Music.play(14, 0.2f);
				}
				else if (TileMap.mapID == 64)
				{
					if (lib.CRes.nextInt(0, 8) % 2 == 0)
					{
						lib.Music.play(14, 0.2f);
					}
					else
					{
						lib.Music.play(13, 0.3f);
					}
				}
			}
		}
		/// <summary>
		/// Moves a world point down to the first pixel whose tile has bit 2. If (x, y) already has
		/// it, y is returned unchanged. The search covers at most 149 pixels and stops at rHeight;
		/// if nothing matches, y is returned. Example: y = 100 with the first bit-2 tile starting
		/// at row 5 returns 120.
		/// </summary>
		public static int fixY(int x, int y)
		{
			if ((TileMap.get(x, y) & 2) == 0)
			{
				for (int i = y + 1; i < y + 150 && i < TileMap.rHeight; i++)
				{
					if ((TileMap.get(x, i) & 2) == 2)
					{
						return i;
					}
				}
			}
			return y;
		}
		/// <summary>
		/// Sets the two minimap border colours, outer first, read by paintMiniMap.
		/// </summary>
		static TileMap()
		{
			TileMap.miniMapBorderColors = new int[]{5257738, 8807192};
		}
	}
}
