/*
 * Creates a remote avatar view of the given size.
 */
using Monosyne;

namespace BB.Features.User.Avatar.Views
{
    public interface IRemoteAvatarViewFactory
    {
        #region Public Methods

        IRemoteAvatarView Create(Size size);

        #endregion
    }
}
