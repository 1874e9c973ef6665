/*
 * Pre-round side widget view that extends the boost timer view. It raises a buy-button event and
 * shows a mode, either with a locked flag or with a transition from an old index to a new one. It
 * also shows and hides a teaser, reports the teaser animation duration, and gives the world
 * position that a mode-selection item flies to.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;

internal interface IWomenSoccerPreRoundSideWidgetView : IBoostTimerView, IContentView, IDisposableOwner
{
    event Action BuyButtonClicked;

    void SetMode(int modeIndex, bool isModeLocked);
    void SetModeWithTransitionAnimation(int oldModeIndex, int newModeIndex);
    void ShowTeaser(bool withTooltip);
    void HideTeaser();
    float GetTeaserAnimationDuration(bool withTooltip);
    Vector2D GetModeSelectionItemFlyTargetWorldPosition();
}
