/*
 * Server payload for challenge progress: stages, header, round progress, and current and final
 * reward lists.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeProgressDto
	{
		public MetaChallengeStageDto[] stages;
		public MetaChallengeHeaderDto header;
		public int round_progress;
		public RewardDto[] current_rewards;
		public RewardDto[] final_rewards;
	}
}
