/*
 * Contract switching a card tile between normal, empty and daubed states.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
    internal interface IHiddenItemsCardTileComponent
    {
        void SetNormalTileState();

        void SetEmptyTileState();

        void SetDaubedTileState();
    }
}
