/*
 * Rally inclusions request; FriendsApi sends type 5 and the session's platform id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetRallyFriendsRequest : AuthenticatedRequestBase
	{
		public int type;
		public int platform;
	}
}
