/*
 * An item's option: a2 its value, c2 its template.
 */
namespace model
{
    public sealed class bd2
    {
        public int a2;
        public ItemOptionTemplate c2;
    }
}
