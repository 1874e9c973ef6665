/*
 * Declares the Lightning animator, which runs each Lightning animation as an awaitable Task:
 * bought items flying between two points, mini-game reward collection and spins, reel spins,
 * spin-counter updates, reward scale-ups, jackpot effects, a card progress bar flying to a target,
 * and rewards flying to the total panel. Callers pass in the views, nodes and reward lists to
 * animate. Every method takes a CancellationToken, so callers can stop any animation.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.Common
{
  internal interface ILightningAnimator
  {
    /// <summary>
    /// Takes the frame pulse from the caller; ILightningJackpotWidgetView exposes one through its
    /// FramePulse property.
    /// </summary>
    Task ShowBoughtItemsFlyAnimationAsync(
      ContainerNode animationNode,
      IReadOnlyList<IContentView> itemViews,
      Vector2D fromPosition,
      Vector2D toPosition,
      IFramePulse pulse,
      CancellationToken token);

    /// <summary>
    /// Ties the rewards to one progress bar indicator, given by index, plus a flag for the last
    /// indicator; the mini-game view looks indicator nodes up by the same index.
    /// </summary>
    Task ShowMiniGameRewardsCollectingAnimationAsync(
      ILightningMiniGameView miniGameView,
      ILightningModFlyAnimView indicatorFlyItemView,
      IReadOnlyList<LightningMiniGameReward> miniGameRewards,
      int progressBarIndicatorIndex,
      bool isLastProgressBarIndicator,
      CancellationToken token);

    Task ShowMiniGameSpinRewardsAsync(
      ILightningMiniGameView miniGameView,
      IReadOnlyList<LightningMiniGameReward> miniGameRewards,
      LightningMiniGameReels reels,
      CancellationToken token);

    /// <summary>
    /// The fly bar view it animates splits its flight into start, fly and finish steps; the caller
    /// also supplies a callback, a target node and a placeholder.
    /// </summary>
    Task ShowCardProgressBarFlyAnimationAsync(
      ILightningFlyCardProgressBarView flyCardBarView,
      IBingoCard bingoCard,
      AbstractNode target,
      ContainerNode placeholder,
      Action onFlyingStarted,
      CancellationToken token);

    Task ShowTotalPanelFlyRewardsAnimationAsync(
      IReadOnlyList<LightningMiniGameReward> rewards,
      ILightningMiniGameView miniGameView,
      CancellationToken token);

    /// <summary>
    /// spinRewards defaults to null, so a caller may spin the reels without passing rewards.
    /// </summary>
    Task ShowReelAnimationAsync(
      ILightningMiniGameView miniGameView,
      LightningMiniGameReels miniGameReels,
      CancellationToken token,
      IReadOnlyList<Common.Models.LightningRewardModel> spinRewards = null);

    /// <summary>
    /// isReset is the same kind of flag that ILightningMiniGameView.PopRespinsCounter takes.
    /// </summary>
    Task ShowSpinCounterUpdatingAsync(
      ILightningMiniGameView miniGameView,
      bool isReset,
      int remainingRespinsNumber,
      CancellationToken token);

    /// <summary>
    /// Unlike the other methods, this takes a mutable IList and a frame pulse and no mini-game
    /// view.
    /// </summary>
    Task ShowRewardsScaleUpAnimationAsync(
      IList<LightningMiniGameReward> rewards,
      IFramePulse pulse,
      CancellationToken token);

    Task ShowJackpotAnimationsAsync(
      ILightningMiniGameView miniGameView,
      IReadOnlyList<LightningMiniGameReward> miniGameRewards,
      CancellationToken token);
  }
}
