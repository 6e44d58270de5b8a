/*
 * An item option's template: index its id, type its type.
 */
namespace model
{
    public sealed class ItemOptionTemplate
    {
        public int index;
        public int type;
    }
}
