/*
 * What an item carries attached; this part of the client only holds the reference.
 */
namespace model
{
    public sealed class ItemAttachment
    {
    }
}
