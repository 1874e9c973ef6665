/*
 * Declares an asynchronous command that handles a list of collection pass rewards within a
 * controller, with an only-collect mode flag. The view context is optional and defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.CollectionPass.Common
{
    public interface IHandleCollectionPassRewardsCommand
    {
        Task ExecuteAsync(
            ControllerBase controller,
            IReadOnlyList<RewardModel> rewards,
            bool isOnlyCollectMode,
            IViewContext viewContext = null);
    }
}
