/*
 * Per-milestone facade that exposes its id, name, data and objectives keyed by int, along with
 * queries for progress info, pending objectives, collection state, grand rewards and ordered
 * objectives. Two calls take arrays of objective ids and mark their rewards collected or mark them
 * viewed.
 */
using System.Collections.Generic;
using BB.Features.MapMilestones.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones
{
	public interface IMapMilestoneFacade
	{
		int MilestoneId { get; }
		string MilestoneName { get; }
		MapMilestoneData MilestoneData { get; }
		Dictionary<int, MapMilestoneObjectiveModel> Objectives { get; }
		MapMilestoneProgressInfo GetInfo();
		bool HasPendingObjectives { get; }
		bool AllObjectiveRewardsCollected { get; }
		IReadOnlyList<RewardModel> GetGrandRewards();
		void SetObjectiveRewardsCollected(int[] objectiveIds);
		void SetObjectivesViewed(int[] objectiveIds);
		int[] GetPendingObjectiveIds();
		IReadOnlyList<MapMilestoneObjectiveModel> GetOrderedObjectives();
	}
}
