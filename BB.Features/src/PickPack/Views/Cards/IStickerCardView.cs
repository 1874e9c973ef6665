/*
 * A sticker card is both a sticker view and a card view. Its type is New, Duplicate or
 * StickerWithJoker, and it receives its rarity fly views as one batch.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Views.Packs;

namespace BB.Features.PickPack.Views.Cards
{
    internal interface IStickerCardView : IStickerView, ICardView
    {
        StickerCardViewType ViewType { get; }
        IReadOnlyList<IRarityFlyAnimView> RarityViews { get; }

        void SetType(StickerCardViewType type);

        void AddRarityViews(IReadOnlyList<IRarityFlyAnimView> view);
    }
}
