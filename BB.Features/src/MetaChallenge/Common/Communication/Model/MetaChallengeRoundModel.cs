/*
 * Round snapshot with current and maximum round numbers and the current round's rewards, assigned
 * only in the constructor; the array is stored as passed.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
	public class MetaChallengeRoundModel
	{
		public readonly int CurrentRound;
		public readonly int MaxRound;
		public readonly RewardModel[] CurrentRewards;

		public MetaChallengeRoundModel(int currentRound, int maxRound, RewardModel[] currentRewards)
		{
			CurrentRound = currentRound;
			MaxRound = maxRound;
			CurrentRewards = currentRewards;
		}
	}
}
