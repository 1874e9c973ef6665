/*
 * Avatar view that wraps another avatar view, which SetAvatar hands over together with a size.
 */
using Monosyne;

namespace BB.Features.User.Avatar.Views
{
    public interface IUserAvatarSocialIndicationView : IUserAvatarView
    {
        void SetAvatar(IUserAvatarView avatar, Size size);
    }
}
