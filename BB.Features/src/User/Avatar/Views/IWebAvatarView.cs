/*
 * Content view that shows an avatar from a write-only URL and raises Loaded.
 */
using BB.Assets;
using System;

namespace BB.Features.User.Avatar.Views
{
    public interface IWebAvatarView : IContentView
    {
        #region Public Events

        event Action Loaded;

        #endregion

        #region Public Properties

        string Url { set; }

        #endregion
    }
}
