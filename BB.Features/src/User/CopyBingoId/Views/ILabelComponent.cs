/*
 * Label that shows an id and is told whether that id belongs to the current user.
 */
namespace BB.Features.User.CopyBingoId.Views
{
    public interface ILabelComponent
    {
        #region Public Methods

        void Setup(string id, bool isCurrentUser);

        #endregion
    }
}
