/*
 * Server payload with the current and maximum round numbers.
 */
namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class MetaChallengeRoundsInfoDto
	{
		public int current_round_number;
		public int max_round_number;
	}
}
