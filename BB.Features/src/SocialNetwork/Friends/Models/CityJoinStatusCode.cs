/*
 * Enum of city join outcomes; Unknown comes first, so the default value 0 is Unknown.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    public enum CityJoinStatusCode
    {
        Unknown,
        Allowed,
        Lobby,
        LockedCity,
        Other,
        Slots
    }
}
