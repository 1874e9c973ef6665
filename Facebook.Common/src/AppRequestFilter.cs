/*
 * Recipient filters for app requests; OnlyNonSignedUpFriendsAreShown is an alias sharing
 * AppNonUser's value, 2.
 */
namespace Facebook.Common
{
    public enum AppRequestFilter
    {
        None,
        AppUser,
        AppNonUser,
        OnlyNonSignedUpFriendsAreShown = AppNonUser
    }
}
