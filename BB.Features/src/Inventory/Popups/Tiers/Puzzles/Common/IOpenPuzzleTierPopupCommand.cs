/*
 * Opens the puzzle tier popup for a city with reward arrays keyed by an int per achievement;
 * OperationResult<Unit> carries only the outcome, no value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Core;
using Monosyne;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
    public interface IOpenPuzzleTierPopupCommand
    {
        Task<OperationResult<Unit>> ExecuteAsync(
            ControllerBase controller,
            int cityId,
            IReadOnlyDictionary<int, RewardModel[]> rewardsByAchievement);
    }
}
