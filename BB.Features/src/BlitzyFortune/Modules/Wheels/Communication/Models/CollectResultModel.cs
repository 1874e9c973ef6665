/*
 * Holds the outcome of collecting spin rewards: a status string, a wheels model, and one reward
 * for each of four wheel types. The constructor picks these rewards from per-wheel reward groups.
 */
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class CollectedRewardModel
	{
		public readonly RewardModel[] CollectedRewards;
		public readonly WheelType WheelType;
		public CollectedRewardModel(
			RewardModel[] collectedRewards,
			WheelType wheelType)
		{
			CollectedRewards = collectedRewards;
			WheelType = wheelType;
		}
	}

	internal class CollectResultModel
	{
		public readonly string Status;

		public readonly WheelsModel Wheels;

		public readonly RewardModel RegularWheelReward;
		public readonly RewardModel EliteWheelReward;
		public readonly RewardModel FinalMilestoneWheelReward;
		public readonly RewardModel PaidWheelReward;

		public CollectResultModel(CollectedRewardModel[] rewards,
			string status,
			WheelsModel wheels)
		{
			// For each wheel type, the first group with that type is used, and only its first
			// reward is kept. If no group matches, or the matching group is empty, the field is
			// null. For example, groups Inner:[a,b] and Inner:[c] give a.
			RegularWheelReward = rewards.FirstOrDefault(r => r.WheelType == WheelType.Inner)?.CollectedRewards.FirstOrDefault();
			EliteWheelReward = rewards.FirstOrDefault(r => r.WheelType == WheelType.Outer)?.CollectedRewards.FirstOrDefault();
			FinalMilestoneWheelReward = rewards.FirstOrDefault(r => r.WheelType == WheelType.BonusInner)?.CollectedRewards.FirstOrDefault();
			PaidWheelReward = rewards.FirstOrDefault(r => r.WheelType == WheelType.Paid)?.CollectedRewards.FirstOrDefault();

			Status = status;
			Wheels = wheels;
		}
	}
}
