/*
 * Server payload for one stage: current and total points, its state, and its rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeStageDto
	{
		public int current_points;
		public int total_points;

		public MetaChallengeStageState state;
		public RewardDto[] rewards;
	}
}
