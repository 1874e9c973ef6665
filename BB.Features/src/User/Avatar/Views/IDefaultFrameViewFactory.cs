/*
 * Creates a default frame view of the given size.
 */
using Monosyne;

namespace BB.Features.User.Avatar.Views
{
    public interface IDefaultFrameViewFactory
    {
        #region Public Methods

        IDefaultFrameView Create(Size size);

        #endregion
    }
}
