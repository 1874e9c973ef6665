/*
 * Holds the current user ID, the previous user ID and the login mode. Every flag below is
 * recomputed on each read from those three properties. IsFirstLaunch is true whenever LastUserId
 * is null or empty.
 */
using BB.Features.Communication;

namespace BB.Features.IdentityVerification
{
    public sealed class AuthenticationInfo
    {
        public string UserId { get; set; }

        public string LastUserId { get; set; }

        public LoginMode LoginType { get; set; }

        public bool IsSocialAccount => LoginType == LoginMode.SocialNetwork;

        public bool IsFirstLaunch => string.IsNullOrEmpty(LastUserId);

        public bool IsOneConnect => LoginType == LoginMode.OneConnect;

        public bool IsGuest => LoginType == LoginMode.Guest;

        public bool IsAppleAccount => LoginType == LoginMode.Apple;
    }
}
