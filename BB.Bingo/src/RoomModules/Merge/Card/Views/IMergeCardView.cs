/*
 * Extends the card view contract with a panel component and a read-only, index-ordered list of
 * tile components.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeCardView : ICardView
    {
        IMergeCardPanelComponent CardPanelComponent { get; }
        IReadOnlyList<IMergeCardTileComponent> Tiles { get; }
    }
}
