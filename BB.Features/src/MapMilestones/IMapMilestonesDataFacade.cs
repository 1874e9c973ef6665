/*
 * Facade over all milestones. It finds milestone facades by milestone id or objective id, lists
 * locked milestones and objective ids to collect, and picks either the most advanced milestone or
 * the one with the highest threshold for a prize type.
 */
using System.Collections.Generic;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones
{
    public interface IMapMilestonesDataFacade
    {
        bool HasMilestones { get; }

        /// <summary>
        /// Returns a plain int with no failure signal of its own; the
        /// IsMilestoneIdAvailableByObjectiveId and TryGetMilestoneFacadeByObjectiveId members
        /// report whether such a lookup exists.
        /// </summary>
        int GetMilestoneIdByObjectiveId(int objectiveId);
        bool TryGetMilestoneFacade(int milestoneId, out IMapMilestoneFacade facade);
        bool IsMilestoneIdAvailableByObjectiveId(int objectiveId);
        bool TryGetMilestoneFacadeByObjectiveId(int objectiveId, out IMapMilestoneFacade facade);
        IEnumerable<int> GetObjectiveIdsToCollect();
        bool IsMilestoneDataAvailable(int milestoneId);
        IEnumerable<int> GetLockedMilestoneIds();
        int GetMostAdvancedMilestoneId();
        int GetMilestoneIdWithHighestThreshold(MapMilestonePrizeType prizeType);
        /// <summary>
        /// Turns a sequence of reward models into a read-only list.
        /// </summary>
        IReadOnlyList<RewardModel> EnumerateRewards(IEnumerable<RewardModel> rewards);
    }
}
