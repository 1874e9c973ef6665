/*
 * Card panel contract that sets item holder count and mode, shows a completed item, toggles boost
 * and gives an item's fly target position.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
    internal interface IHiddenItemsCardPanelComponent
    {
        void SetItemHolderCount(int count);

        void SetPanelItemsMode(int modeIndex);

        void ShowCompletedPanelItem(int itemIndex);

        void SetBoostActive(bool active);

        Vector2D GetFlyTargetPosition(int itemIndex);
    }
}
