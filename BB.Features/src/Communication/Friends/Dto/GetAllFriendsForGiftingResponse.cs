/*
 * Gifting friend list response; through GatewayZuulErrorResponse it also carries that type's error
 * members.
 */
using BB.Features.Zuul;

namespace BB.Features.Communication.Friends.Dto
{
	public class GetAllFriendsForGiftingResponse : GatewayZuulErrorResponse
	{
		public GiftCenterFriendDto[] friendGifts;
		public bool hasMoreRewards;
		public bool hasExcludedFriends;
	}
}
