/*
 * Paged friends request: the session id plus the start and limit values passed to GetFriendsAsync.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendsRequest : AuthenticatedRequestBase
	{
		public int start;
		public int limit;
	}
}
