/*
 * Declares the round-summary win state view, a partial summary view that exposes placeholders for
 * credits, credit flights, power-up flights and each reward by index. Callers set reward
 * descriptions and the total win, can move a reward to the centre, and show the state with or
 * without credits. The view raises RewardAnimationStarted.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
  public interface ILightningWinStateView : IRoundSummaryPartialView, IContentView, IDisposableOwner, IDisposable
  {
    event Action RewardAnimationStarted;

    ContainerNode CreditPlaceholder { get; }

    ContainerNode CreditFlyPlaceholder { get; }

    ContainerNode PowerupFlyPlaceholder { get; }

    Task ShowAsync(bool withCredits, int rewardNumber);

    void SetRewardsDescription(int rewardIndex, string description);

    void SetTotalWin(long amount);

    ContainerNode GetRewardPlaceholder(int rewardIndex);

    void MoveRewardToCenter(int rewardIndex);
  }
}
