/*
 * Card view contract that adds access to the Hidden Items card panel component.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
    internal interface IHiddenItemsCardView : ICardView
    {
        IHiddenItemsCardPanelComponent CardPanelComponent { get; }
    }
}
