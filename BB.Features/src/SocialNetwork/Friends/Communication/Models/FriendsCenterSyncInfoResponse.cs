/*
 * Plain data holder for sync status: consent flag, timer state and friend count.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
	public class FriendsCenterSyncInfoResponse
	{
		public bool hasConsent;
		public bool hasTimer;
		public long timerSeconds;
		public int friendsCount;
	}
}
