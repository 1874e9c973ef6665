/*
 * Creates a content view for one reward asynchronously, wrapped in an OperationResult.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Rewards
{
    public interface IBigSizeRewardViewFactory
    {
        Task<OperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken cancellationToken);
    }
}
