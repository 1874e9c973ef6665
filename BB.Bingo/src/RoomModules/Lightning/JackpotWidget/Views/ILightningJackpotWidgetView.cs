/*
 * Declares the Lightning jackpot widget view. It exposes its tooltip and tooltip-button
 * components, a frame pulse, and the node and world position that jackpot increments target.
 * Callers activate jackpots, animate increments, drive the progress bar and its indicators, and
 * switch the increment promo and its timer text.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
  internal interface ILightningJackpotWidgetView : IContentView, IDisposableOwner, IDisposable, IPromoTimerViewContainer
  {
    ILightningJackpotWidgetTooltipComponent Tooltip { get; }

    ILightningJackpotWidgetTooltipButtonComponent TooltipButton { get; }

    IFramePulse FramePulse { get; }

    Vector2D JackpotsIncrementTargetWorldPosition { get; }

    ContainerNode JackpotsIncrementTargetPlaceholder { get; }

    float ShowPromoStateDurationMs { get; }

    /// <summary>
    /// Takes the same double-promo flag as the mini-game widget's ActivateJackpots, plus a
    /// manual-activation flag, but no amounts.
    /// </summary>
    void ActivateJackpots(
      IReadOnlyList<LightningJackpotModel> jackpots,
      bool manuallyActivated,
      bool isDoublePromoActive);

    /// <summary>
    /// Takes the jackpots and their incremented amounts as two read-only lists, a duration in
    /// milliseconds and a caller-supplied sound callback.
    /// </summary>
    System.Threading.Tasks.Task IncrementJackpotsAsync(
      IReadOnlyList<LightningJackpotModel> jackpots,
      IReadOnlyList<LightningJackpotAmountModel> incrementedAmounts,
      int incrementTimeMs,
      Action playEndIncrementSound,
      CancellationToken token);

    void ShowBar();

    void HideBar();

    void ShowBarIndicator(int indicatorIndex);

    void ShowIncrementPromo();

    void HideIncrementPromo();

    void SetPromoTimerText(string text);

    void HidePromoTimer();

    ContainerNode GetBarFlyItemTargetPlaceholder(int index);

    void SetProgressBarItems(int itemsCount);
  }
}
