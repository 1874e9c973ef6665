/*
 * Handles a level up under a controller, given the level reward and a read-only collection of
 * rewards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.LevelUp
{
    public interface IHandleLevelUpCommand
    {
        Task ExecuteAsync(ControllerBase controller, RewardModel levelReward, IReadOnlyCollection<RewardModel> rewards);
    }
}
