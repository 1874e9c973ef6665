/*
 * Declares the pre-round fly item, a mod fly animation view with a mode setter and a flight
 * duration in milliseconds.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundFlyItemView : IModFlyAnimView, IContentView, IDisposableOwner
    {
        float FlyItemDurationMs { get; }

        void SetMode(int modeIndex);
    }
}
