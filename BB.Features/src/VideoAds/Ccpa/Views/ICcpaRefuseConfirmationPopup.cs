/*
 * Internal refuse confirmation popup with a Unit result that raises confirm and cancel click
 * events.
 */
using System;

using Monosyne;

using BB.Assets;

namespace BB.Features.VideoAds.Ccpa.Views
{
    internal interface ICcpaRefuseConfirmationPopup : IContentViewWithResult<Unit>
    {
        event Action ConfirmButtonClicked;
        event Action CancelButtonClicked;
    }
}
