/*
 * Declares the factory for Lightning round-summary animations, which returns actions for hiding a
 * reward container and for flying a reward to its destination. Both take a delay in milliseconds,
 * and only the fly action defaults it to zero. The fly action also needs the summary view, the
 * context, the reward model and a fly duration.
 */
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary
{
  internal interface ILightningAnimationsFactory
  {
    AbstractAction GetSummaryRewardHideAction(ILightningRewardContainerStateView containerStateView, int actionDelayMs);

    AbstractAction GetSummaryRewardsFlyAction(
      ContainerNode rewardDestination,
      IContentView rewardView,
      ILightningRewardExplosionStateView explosionStateView,
      IRoundSummaryView summaryView,
      RoundSummaryContext roundSummaryContext,
      RewardModel rewardModel,
      int flyDurationMs,
      int actionDelayMs = 0);
  }
}
