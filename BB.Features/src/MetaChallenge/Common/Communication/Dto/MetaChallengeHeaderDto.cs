/*
 * Server payload for a challenge header: a title and its rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeHeaderDto
	{
		public string title;
		public RewardDto[] rewards;
	}
}
