/*
 * Plain data for one friend in the friends panel: identity, level, online state, avatar, privacy
 * and the flags that decide whether their city can be joined.
 */
using BB.Features.User.Models;
using BB.Features.User.Avatar.Models;

namespace BB.App.Panels.Side.Friends.Models
{
	public class FriendViewModel
	{
		public string Id;
		public string SocialNetworkUserId;
		public int Level;
		public string UserName;
		public string UserLastName;
		public bool IsOnline;
		public bool IsFriendCityUnlockedForCurrentUser;
		public UserAvatarModel Avatar;
		public int AvatarFrameId;
		public bool IsJoinable;
		public bool IsCityAvailable;
		public bool IsCityLockedByLevel;
		public int CityId;
		public string CityName;
		public Privacy Privacy;
	}
}
