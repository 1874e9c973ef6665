/*
 * Creates a web avatar view of the given size.
 */
using Monosyne;

namespace BB.Features.User.Avatar.Views
{
    public interface IWebAvatarViewFactory
    {
        #region Public Methods

        IWebAvatarView Create(Size size);

        #endregion
    }
}
