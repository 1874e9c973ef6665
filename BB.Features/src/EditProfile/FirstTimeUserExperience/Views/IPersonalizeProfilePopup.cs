/*
 * Profile popup that is ICancallable and yields a bool result. The caller sets the avatar and name
 * it shows, and it raises events when it appears and when Show Me or Later is clicked.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.User.Avatar.Models;
    using Monosyne;
    using System;

    public interface IPersonalizeProfilePopup : IContentViewWithResult<bool>, ICancallable
    {
        event Action Appeared;
        event Action ShowMeClicked;
        event Action LaterClicked;

        void SetAvatar(UserAvatarModel avatarModel);
        void SetName(string name);
    }
}
