/*
 * Immutable description of whether and where a friend's city can be joined, filled by the friends
 * data converter. NotJoinable is the shared default, with city id -1, status Other and an empty
 * name.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using BB.Utils;

    public class FriendsCenterCityJoinModel
    {
        public readonly bool IsJoinable;
        public readonly CityJoinStatusCode StatusCode;
        public readonly int CityId;
        public readonly string CityName;
        public readonly bool HasJoinButtonForLobbyOrSlots;
        public readonly bool IsInPreviewCity;

        public static readonly FriendsCenterCityJoinModel NotJoinable =
            new FriendsCenterCityJoinModel(false, CityJoinStatusCode.Other, -1, string.Empty, false, false);

        public FriendsCenterCityJoinModel(bool isJoinable, CityJoinStatusCode statusCode, int cityId, string cityName, bool hasJoinButtonForLobbyOrSlots, bool isInPreviewCity)
        {
            IsJoinable = isJoinable;
            StatusCode = statusCode;
            CityId = cityId;
            CityName = cityName;
            HasJoinButtonForLobbyOrSlots = hasJoinButtonForLobbyOrSlots;
            IsInPreviewCity = isInPreviewCity;
        }

        /// <summary>
        /// True for any non-empty name; the converter leaves the name empty when static city data
        /// has no entry for the id.
        /// </summary>
        public bool HasCityName => !CityName.IsNullOrEmpty();
    }
}
