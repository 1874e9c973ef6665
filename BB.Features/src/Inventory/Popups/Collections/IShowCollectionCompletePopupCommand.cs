/*
 * Awaitable command that shows the collection-complete popup for a rewards array, with or without
 * an explicit city id.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Inventory.Popups.Collections
{
    public interface IShowCollectionCompletePopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, RewardModel[] rewards);
        Task ExecuteAsync(ControllerBase controller, int cityId, RewardModel[] rewards);
    }
}
