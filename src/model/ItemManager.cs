/*
 * Keeps a static table of item templates keyed by their index. Register adds a template under
 * info.index; Get and GetBigImageId look it up by that id.
 */
using lib;
namespace model
{
    public sealed class ItemManager
    {
        public static MyHT<short, ItemInfo> items = new MyHT<short, ItemInfo>();
        public static void Register(ItemInfo info)
        {
            ItemManager.items.put(info.index, info);
        }

        public static ItemInfo Get(short id)
        {
            return ItemManager.items.get(id);
        }

        public static short GetBigImageId(short id)
        {
            return ItemManager.Get(id).idBigImg;
        }
    }
}
