/*
 * Yes/no popup that completes with Unit, can be cancelled, and raises YesClicked or NoClicked.
 */
using System;
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal interface IConfirmPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action YesClicked;

        event Action NoClicked;
    }
}
