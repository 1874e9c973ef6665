/*
 * Declares how a content view is built asynchronously for one reward model. The result comes
 * inside an operation result, and the build can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Dice.Common.Factories
{
    internal interface IDiceBoardRewardViewFactory
    {
        Task<IOperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken token);
    }
}
