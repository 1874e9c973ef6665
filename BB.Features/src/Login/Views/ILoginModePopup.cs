/*
 * Unit-result popup with four argument-less With calls for the provider and guest options; it
 * reports the chosen mode through LoginModeSelected.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using Monosyne;
using System;

namespace BB.Features.Login.Views
{
    public interface ILoginModePopup : IContentViewWithResult<Unit>
    {
        event Action<LoginMode> LoginModeSelected;

        void WithOneConnect();
        void WithFacebook();
        void WithApple();
        void WithGuest();
    }
}
