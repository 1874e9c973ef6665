/*
 * Ways a collection can be gifted, including a dynamic gift.
 */
namespace BB.Features.Models.Collections
{
    public enum CollectionGiftType
    {
        Giftable,
        AlwaysGiftable,
        NeverGiftable,
        DynamicGift
    }
}
