/*
 * Server payload naming a meta challenge by numeric id and numeric type.
 */
namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
	public class OpenMetaChallengeDto
	{
		public int meta_challenge_id;
		public int meta_challenge_type;
	}
}
