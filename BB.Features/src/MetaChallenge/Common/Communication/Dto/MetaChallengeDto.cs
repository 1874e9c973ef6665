/*
 * Server payload for a meta challenge; finish_timer is nullable, so it can be absent.
 */
namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeDto
	{
		public MetaChallengeProgressDto progress;
		public MetaChallengeBalanceDto balance;
		public MetaChallengeRoundsInfoDto rounds_info;
		public long? finish_timer;
	}
}
