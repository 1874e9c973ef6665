/*
 * Email verification popup whose result type is Unit, carrying no data; it raises Appeared and
 * CheckYourEmailClicked.
 */
namespace BB.Features.EditProfile.Email.Views
{
    using BB.Assets;
    using BB.Controllers;
    using ContentSystem.Scenes;
    using Monosyne;
    using System;

    internal interface IEmailVerificationPopup : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action Appeared;
        event Action CheckYourEmailClicked;
    }
}
