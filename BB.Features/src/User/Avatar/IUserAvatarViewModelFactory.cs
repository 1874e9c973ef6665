/*
 * Builds avatar view models through overloads that add, in turn, an avatar model, a frame id,
 * social indications and a user id. The parameterless overload and the frame-only overload take no
 * avatar model.
 */
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;

namespace BB.Features.User.Avatar
{
    public interface IUserAvatarViewModelFactory
    {
        UserAvatarViewModel Create();

        UserAvatarViewModel Create(int frameId);

        UserAvatarViewModel Create(UserAvatarModel avatar);

        UserAvatarViewModel Create(UserAvatarModel avatar, int frameId);

        UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, string userId);

        UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, SocialIndicationViewModel indications);

        UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, SocialIndicationViewModel indications, string userId);
    }
}
