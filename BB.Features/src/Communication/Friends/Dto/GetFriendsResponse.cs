/*
 * Response wrapper for friends/get: the whole payload sits under one friends object.
 */
namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendsResponse
	{
		public FriendsDto friends;
	}
}
