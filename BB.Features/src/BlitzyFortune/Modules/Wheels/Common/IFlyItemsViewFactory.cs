/*
 * Builds wheel fly item views in two ways: asynchronously from a reward model, cancellable and
 * wrapped in an OperationResult, or synchronously from a reward type alone. It also creates the
 * fly items config. Its IFlyItemView is the Wheels one, not the daily bonus interface of the same
 * name.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal interface IFlyItemsViewFactory
    {
        Task<OperationResult<IFlyItemView>> CreateFlyItemViewAsync(
            RewardModel rewardModel,
            CancellationToken token);

        IFlyItemView CreateFlyItemView(
            RewardType type);

        FlyItemsConfig CreateFlyItemsConfig();
    }
}
