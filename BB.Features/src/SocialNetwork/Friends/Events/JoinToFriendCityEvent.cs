/*
 * Carries the user, city and optional source uuid for joining a friend's city.
 */
using BB.Controllers;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public class JoinToFriendCityEvent : IEvent
    {
        public readonly string UserId;
        public readonly int CityId;
        public readonly string SourceUuid;
        
        /// <summary>
        /// sourceUuid is null when omitted.
        /// </summary>
        public JoinToFriendCityEvent(string userId, int cityId, string sourceUuid = null)
        {
            UserId = userId;
            CityId = cityId;
            SourceUuid = sourceUuid;
        }
    }
}
