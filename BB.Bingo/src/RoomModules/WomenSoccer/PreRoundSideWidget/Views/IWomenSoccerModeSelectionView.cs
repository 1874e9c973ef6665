/*
 * Content view that reports the world position where a mode-selection item's fly animation starts.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;

internal interface IWomenSoccerModeSelectionView : IContentView, IDisposableOwner
{
    Vector2D GetModeSelectionItemFlyStartWorldPosition();
}
