/*
 * Content view that loads an avatar from a write-only path. It raises Loaded, or raises LoadError
 * with a string argument.
 */
using BB.Assets;
using System;

namespace BB.Features.User.Avatar.Views
{
    public interface IRemoteAvatarView : IContentView
    {
        #region Public Events

        event Action Loaded;

        event Action<string> LoadError;

        #endregion

        #region Public Properties

        string Path { set; }

        #endregion
    }
}
