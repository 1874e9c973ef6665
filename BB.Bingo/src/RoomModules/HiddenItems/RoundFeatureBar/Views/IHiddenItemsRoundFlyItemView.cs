/*
 * Fly animation view contract that can also be switched to a mode index.
 */
using BB.Bingo.Room.Common.Mods.ModViews;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views
{
    internal interface IHiddenItemsRoundFlyItemView : IModFlyAnimView
    {
        void SetMode(int modeIndex);
    }
}
