/*
 * Declares a cancellable social connect popup whose Apple, Facebook, OneConnect and logout options
 * are each shown or hidden by a bool, and which reports a chosen LoginMode or a logout.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    public interface ISocialConnectPopup : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
    {
        void SetAppleVisibility(bool isVisible);
        void SetFacebookVisibility(bool isVisible);
        void SetOneConnectVisibility(bool isVisible);
        void SetLogoutVisibility(bool isVisible);

        event Action<LoginMode> LoginModeSelected;
        event Action LogoutSelected;
    }
}
