/*
 * Declares a round fly item, a mod fly animation view whose state is set by mode id.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal interface ICatchAndFireFlyItemView : IModFlyAnimView, IContentView, IDisposableOwner
    {
        void SetItemModeState(int modeId);
    }
}
