/*
 * Has one value, Facebook, with FaceBook as a second name.
 */
namespace BB.SocialNetwork
{
    public enum SocialNetworkType
    {
        Facebook,
        FaceBook = Facebook
    }
}
