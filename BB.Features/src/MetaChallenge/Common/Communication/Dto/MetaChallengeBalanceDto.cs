/*
 * Server payload holding the meta challenge point balance.
 */
namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeBalanceDto
	{
		public int points;
	}
}
