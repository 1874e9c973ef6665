/*
 * Immutable choose-your-reward offer that keeps the full reward set and, at construction, builds
 * an index of the rewards that can be revealed.
 */
using System.Collections.Generic;

namespace BB.Features.Models.Rewards
{
	public class ChooseYourRewardOptionsModel
	{
		public readonly string Uuid;
		public readonly string SkinPath;
		public readonly RewardModel[] SetRewards;
		public readonly Dictionary<int, RewardModel> RevealableRewards;

		public ChooseYourRewardOptionsModel(string uuid, string skinPath, RewardModel[] setRewards)
		{
			Uuid = uuid;
			SkinPath = skinPath;
			SetRewards = setRewards;
			RevealableRewards = GetRevealableRewards(SetRewards);
		}

		/// <summary>
		/// Keys are positions in the input list, so they keep gaps where choice entries were
		/// skipped: types [A, Choice, B] give keys 0 and 2. A null list or a null element throws.
		/// </summary>
		private static Dictionary<int, RewardModel> GetRevealableRewards(IReadOnlyList<RewardModel> rewards)
		{
			var revealableRewards = new Dictionary<int, RewardModel>();
			for (var i = 0; i < rewards.Count; i++)
			{
				if (rewards[i].Type != RewardType.ChooseYourRewardChoice)
				{
					revealableRewards.Add(i, rewards[i]);
				}
			}
			return revealableRewards;
		}
	}
}
