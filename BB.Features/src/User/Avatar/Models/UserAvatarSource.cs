/*
 * Where an avatar comes from: unknown, a URL, or remote.
 */
namespace BB.Features.User.Avatar.Models
{
    public enum UserAvatarSource
    {
        Unknown,
        Url,
        Remote
    }
}
