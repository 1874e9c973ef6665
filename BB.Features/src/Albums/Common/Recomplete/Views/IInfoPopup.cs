/*
 * Info popup whose result records how it closed: back pressed, force-closed, or force-closed after
 * a recomplete. It raises LetsDoItClicked and takes a credits amount fluently.
 */
using System;
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    public enum InfoPopupResult
    {
        BackClicked,

        ForceClosed,

        ForceClosedAfterRecomplete
    }

    internal interface IInfoPopup : IContentViewWithResult<InfoPopupResult>, ICancallable
    {
        event Action LetsDoItClicked;

        IInfoPopup WithCredits(int amount);
    }
}
