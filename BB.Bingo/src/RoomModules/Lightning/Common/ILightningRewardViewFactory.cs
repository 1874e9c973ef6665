/*
 * Declares the factory for Lightning reward views. One method builds a mini-game reward view from
 * a Lightning reward model and the other builds a summary view from a general RewardModel; both
 * wrap the result in an OperationResult and take a cancellation token.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.Common
{
  internal interface ILightningRewardViewFactory
  {
    Task<OperationResult<ILightningRewardView>> CreateRewardViewAsync(
      Common.Models.LightningRewardModel reward,
      CancellationToken token);

    Task<OperationResult<IContentView>> CreateSummaryRewardsViewAsync(
      RewardModel reward,
      CancellationToken token);
  }
}
