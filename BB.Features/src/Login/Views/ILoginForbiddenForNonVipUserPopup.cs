/*
 * Popup view whose result type is Unit and that raises an event when its redirect button is
 * clicked.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using System;

namespace BB.Features.Login.Views
{
    public interface ILoginForbiddenForNonVipUserPopup : IContentViewWithResult<Unit>
    {
        event Action RedirectButtonClicked;
    }
}
