/*
 * Describes one door of the secret-key mini-game: its reward, whether it holds the biggest reward
 * and whether it was won.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.SecretKey.Common.Models
{
	internal class SecretKeyPickableItemModel
	{
		public SecretKeyPickableItemModel(RewardModel reward, bool isBiggestReward, bool isWon)
		{
			this.Reward = reward;
			this.IsBiggestReward = isBiggestReward;
			this.IsWon = isWon;
		}

		public readonly RewardModel Reward;

		public readonly bool IsBiggestReward;

		/// <summary>
		/// The info provider splits items into its won and lost sets by this flag.
		/// </summary>
		public readonly bool IsWon;
	}
}
