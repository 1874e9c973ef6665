/*
 * Declares the Lights On factory that builds a reward view from an item reward model, wrapped in
 * an OperationResult and cancellable by token.
 */
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Bingo.RoomModules.LightsOn.MiniGame.Views;
using Core;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
  internal interface ILightsOnRewardViewFactory
  {
    Task<OperationResult<ILightsOnRewardView>> CreateAsync(
      LightsOnItemRewardModel itemReward,
      System.Threading.CancellationToken token);
  }
}
