/*
 * Cancellable popup that shows a title, an avatar and a user name, and completes with an
 * IdentityVerificationPopupResult.
 */
namespace BB.Features.IdentityVerification.Views
{
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.User.Avatar.Views;
    using ContentSystem.Scenes;
    using Monosyne;

    /// <summary>
    /// Two outcomes; CorrectUser is the first member, so a default value of this enum reads as
    /// CorrectUser.
    /// </summary>
    public enum IdentityVerificationPopupResult
    {
        CorrectUser,
        IncorrectUser
    }
    
    public interface IIdentityVerificationPopup : IContentViewWithResult<IdentityVerificationPopupResult>, ICancallable
    {
        void SetTitle(string title);

        void SetAvatarModel(UserAvatarViewModel avatarModel);

        void SetUserName(string userName);
    }
}
