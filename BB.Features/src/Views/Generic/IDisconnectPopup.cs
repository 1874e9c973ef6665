/*
 * Disconnect popup with a Unit result that raises Clicked and shows a spinner for the life of the
 * returned IDisposable.
 */
using System;

using Monosyne;

using BB.Assets;
using BB.Controllers;

namespace BB.Features.Views.Generic
{
    public interface IDisconnectPopup : IContentViewWithResult<Unit>
    {
        event Action Clicked;

        IDisposable ShowSpinner(IViewContext context);
    }
}
