/*
 * Declares the jackpot widget inside the mini-game, which fills a number of progress bar
 * indicators, activates jackpots with their amounts and a double-promo flag, and looks up or
 * deactivates an indicator by index. ILightningMiniGameView declares the same two indicator
 * methods.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningMiniGameJackpotWidgetView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    void FillProgressBarIndicators(int count);

    void ActivateJackpots(
      IReadOnlyList<LightningJackpotModel> jackpots,
      IReadOnlyList<LightningJackpotAmountModel> jackpotAmounts,
      bool isDoublePromoActive);

    AbstractNode GetProgressBarIndicatorNode(int indicatorIndex);

    void DeactivateProgressBarIndicator(int indicatorIndex);
  }
}
