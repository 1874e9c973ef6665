/*
 * Declares an async command that collects collection rewards for a controller from an array of
 * reward models and settings, and yields a result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards.Collections
{
    public interface ICollectCollectionRewardsCommand
    {
        Task<CollectCollectionRewardsResult> ExecuteAsync(ControllerBase controller, RewardModel[] rewards, CollectCollectionCommandSettings settings);
    }
}
