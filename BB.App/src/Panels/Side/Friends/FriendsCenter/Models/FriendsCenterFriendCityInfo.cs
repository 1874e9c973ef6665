/*
 * Immutable description of a friend's city: a name and two flags, all fixed in the constructor and
 * exposed as readonly fields.
 */
namespace BB.App.Panels.Side.Friends.FriendsCenter.Models
{
    public class FriendsCenterFriendCityInfo
    {
        public readonly string CityName;
        public readonly bool IsCityAvailable;
        public readonly bool IsCityLockedByLevel;

        public FriendsCenterFriendCityInfo(string cityName, bool isCityAvailable, bool isCityLockedByLevel)
        {
            CityName = cityName;
            IsCityAvailable = isCityAvailable;
            IsCityLockedByLevel = isCityLockedByLevel;
        }

        /// <summary>
        /// Shared fallback with an empty name and both flags false. One instance can serve every
        /// caller because none of its fields can change.
        /// </summary>
        public static readonly FriendsCenterFriendCityInfo Default =
            new FriendsCenterFriendCityInfo(string.Empty, false, false);
    }
}
