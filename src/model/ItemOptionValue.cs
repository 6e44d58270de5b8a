/*
 * An item's option: its value and its template.
 */
namespace model
{
    public sealed class ItemOptionValue
    {
        public int value;
        public ItemOptionTemplate template;
    }
}
