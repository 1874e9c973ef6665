/*
 * Mod fly-animation view, also a disposable content view, that additionally takes whether a boost
 * is active.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;

internal interface IWomenSoccerModFlyAnimView : IModFlyAnimView, IContentView, IDisposableOwner
{
    void SetBoostState(bool isBoostActive);
}
