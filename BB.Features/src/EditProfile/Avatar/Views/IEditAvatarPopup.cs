/*
 * Avatar picker popup that yields a UserAvatarModel result. Its Columns, Rows and SupportedAvatars
 * have the types that ISelectAvatarDataModelFactory.Create takes, and SetDataModel accepts the
 * SelectAvatarDataModel that Create returns. SetClicked carries the chosen avatar.
 */
namespace BB.Features.EditProfile.Avatar.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.EditProfile.Avatar.Models;
    using BB.Features.User.Avatar.Models;
    using ContentSystem.Scenes;
    using System;
    using System.Collections.Generic;

    public interface IEditAvatarPopup : IContentViewWithResult<UserAvatarModel>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;

        event Action<UserAvatarModel> SetClicked;

        event Action SocialConnectClicked;

        int Columns { get; }

        int Rows { get; }

        IReadOnlyList<UserAvatarModel> SupportedAvatars { get; }

        void SetDataModel(SelectAvatarDataModel dataModel);
    }
}
