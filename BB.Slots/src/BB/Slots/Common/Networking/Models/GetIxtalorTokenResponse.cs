/*
 * Plain data returned by the token call: access token, game type, old and new city ids, friend id
 * and matching URL.
 */
namespace BB.Slots.Common.Networking.Models
{
    public class GetIxtalorTokenResponse
    {
        public string accessToken;
        public string gameType;
        public int new_city;
        public int old_city;
        public string friend_id;
        public string matchingUrl;
    }
}
