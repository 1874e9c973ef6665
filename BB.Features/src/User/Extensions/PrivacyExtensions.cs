/*
 * Public profiles are always viewable; friends-only profiles are viewable only when the viewer is
 * a friend.
 */
using BB.Features.User.Models;

namespace BB.Features.User.Extensions
{
    public static class PrivacyExtensions
    {
        public static bool IsProfileAvailable(this Privacy privacy, bool isFriend) =>
            privacy == Privacy.Public || privacy == Privacy.Friends && isFriend;
    }
}
