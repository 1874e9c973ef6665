/*
 * Returns a Facebook avatar URI string for a user id at the given width and height.
 */
namespace BB.Features.SocialNetwork
{
    public interface IFacebookPictureUriResolver
    {
        string GetUserAvatarUri(string id, int width, int height);
    }
}
