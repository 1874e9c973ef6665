/*
 * Content view that shows a user avatar from a write-only view model and raises Loaded.
 */
using BB.Assets;
using System;

namespace BB.Features.User.Avatar.Views
{
    public interface IUserAvatarView : IContentView
    {
        #region Public Events

        event Action Loaded;

        #endregion

        #region Public Properties

        UserAvatarViewModel ViewModel { set; }

        #endregion
    }
}
