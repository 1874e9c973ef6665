/*
 * Joker card that embeds a sticker card view supplied by the caller.
 */
namespace BB.Features.PickPack.Views.Cards
{
    internal interface IJokerCardView : ICardView
    {
        void SetStickerCardView(IStickerCardView cardView);
    }
}
