/*
 * Keeps a static table of item templates keyed by their index. Register adds a template under
 * info.index; Get and GetBigImageId look it up by that id.
 */
using System.Collections.Generic;
namespace model
{
    public sealed class ItemManager
    {
        public static Dictionary<short, ItemInfo> items = new Dictionary<short, ItemInfo>();
        public static void Register(ItemInfo info)
        {
            ItemManager.items[info.index] = info;
        }

        public static ItemInfo Get(short id)
        {
            return ItemManager.items.GetValueOrDefault(id);
        }

        public static short GetBigImageId(short id)
        {
            return ItemManager.Get(id).idBigImg;
        }
    }
}
