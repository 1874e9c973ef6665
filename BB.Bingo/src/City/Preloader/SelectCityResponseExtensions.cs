/*
 * Predicates over a select-room response. A friend counts as elsewhere only with a non-blank
 * friend id and an old city above zero. A city is undefined when it has no access token, and
 * blocked when it is undefined yet lists features.
 */
using BB.Features.Communication.City.Model;
using BB.Utils;

namespace BB.Bingo.City.Preloader
{
    internal static class SelectCityResponseExtensions
    {
        public static bool IsFriendAtAnotherCity(this SelectRoomResponse response)
        {
            return !string.IsNullOrWhiteSpace(response.friend_id) && response.old_city > 0;
        }

        public static bool IsCityUndefined(this SelectRoomResponse response)
        {
            return response.accessToken.IsNullOrEmpty();
        }

        public static bool IsCityBlocked(this SelectRoomResponse response)
        {
            return response.IsCityUndefined() && !response.features.IsNullOrEmpty();
        }
    }
}
