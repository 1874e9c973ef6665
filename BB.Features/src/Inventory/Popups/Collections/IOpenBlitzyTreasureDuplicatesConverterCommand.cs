/*
 * Awaitable command that runs the duplicates converter for read-only rewards under a controller,
 * with or without an explicit city id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Inventory.Popups.Collections
{
    public interface IOpenBlitzyTreasureDuplicatesConverterCommand
    {
        Task ExecuteAsync(ControllerBase controller, IReadOnlyList<RewardModel> rewards);
        Task ExecuteAsync(ControllerBase controller, int cityId, IReadOnlyList<RewardModel> rewards);
    }
}
