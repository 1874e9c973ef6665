/*
 * Friend info request: the inherited session id plus the target user's id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendInfoRequest : AuthenticatedRequestBase
	{
		public string user_id;
	}
}
