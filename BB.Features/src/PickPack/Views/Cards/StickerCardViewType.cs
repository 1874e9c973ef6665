/*
 * Sticker card display states, with implicit values 0 to 2 in declaration order.
 */
namespace BB.Features.PickPack.Views.Cards
{
    internal enum StickerCardViewType
    {
        New,
        Duplicate,
        StickerWithJoker
    }
}
