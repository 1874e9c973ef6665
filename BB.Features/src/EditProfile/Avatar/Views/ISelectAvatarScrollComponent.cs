/*
 * Scrolling avatar list whose Selected event carries nothing, so the choice has to be read
 * afterwards from SelectedAvatar.
 */
namespace BB.Features.EditProfile.Avatar.Views
{
    using BB.Features.EditProfile.Avatar.Models;
    using System;

    public interface ISelectAvatarScrollComponent : IDisposable
    {
        event Action Selected;

        event Action SocialConnectClicked;

        SelectAvatarViewModel SelectedAvatar { get; }

        void SetDataModel(SelectAvatarDataModel dataModel);
    }
}
