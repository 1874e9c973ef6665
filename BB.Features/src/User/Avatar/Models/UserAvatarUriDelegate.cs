/*
 * Produces an avatar URI string for a requested width and height.
 */
namespace BB.Features.User.Avatar.Models
{
    public delegate string UserAvatarUriDelegate(int width, int height);
}
