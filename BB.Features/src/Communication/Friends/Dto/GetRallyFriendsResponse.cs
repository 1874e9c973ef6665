/*
 * Rally inclusions response: the inclusion entries plus a reward_credits integer.
 */
namespace BB.Features.Communication.Friends.Dto
{
	public class GetRallyFriendsResponse
	{
		public InclusionDto[] inclusions;
		public int reward_credits;
	}
}
