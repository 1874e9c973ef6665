/*
 * Contracts for the hidden-objects mini-game start badge: a click event, a countdown timer
 * component, and setters for the symbol balance and level availability. The container is itself
 * such a badge and also takes an inner badge view through SetBadgeView.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Components;
using Monosyne.Scene.V3.Effects;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HiddenObjects.StartMiniGameBadge.Views
{
    interface IHiddenObjectsStartMiniGameBadgeView : IContentView
    {
        event Action Clicked;
        ITimerCountdownComponent TimerComponent { get; }
        void SetSymbolsBalance(int balance);
        void SetLevelAvailable(bool isLevelAvailable);
    }
    interface IHiddenObjectsStartMiniGameContainerView : IHiddenObjectsStartMiniGameBadgeView
    {
        void SetBadgeView(IHiddenObjectsStartMiniGameBadgeView badgeView);
    }
}
