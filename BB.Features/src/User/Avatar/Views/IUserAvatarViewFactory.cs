/*
 * Creates a user avatar view of the given size.
 */
using Monosyne;

namespace BB.Features.User.Avatar.Views
{
    public interface IUserAvatarViewFactory
    {
        #region Public Methods

        IUserAvatarView Create(Size size);

        #endregion
    }
}
