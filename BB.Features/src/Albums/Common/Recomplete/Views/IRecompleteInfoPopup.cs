/*
 * Cancellable popup with a Unit result; WithTitle and WithDescriptions return the popup, so the
 * calls can be chained.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal interface IRecompleteInfoPopup : IContentViewWithResult<Unit>, ICancallable
    {
        IRecompleteInfoPopup WithTitle(string title);

        IRecompleteInfoPopup WithDescriptions(string description1, string description2);
    }
}
