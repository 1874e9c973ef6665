/*
 * Cancellable popup with a settable title that completes with a Unit result.
 */
namespace BB.Features.IdentityVerification.Views
{
    using BB.Assets;
    using BB.Controllers;
    using ContentSystem.Scenes;
    using Monosyne;

    public interface IHowToSwitchAccountPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void SetTitle(string title);
    }
}
