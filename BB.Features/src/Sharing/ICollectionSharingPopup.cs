/*
 * A cancellable popup with a bool result and exit, continue and share click events, configured
 * through WithCollectionItem, which returns a popup for chaining.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Collections;

namespace BB.Features.Sharing
{
    internal interface ICollectionSharingPopup : IContentViewWithResult<bool>, ICancallable
    {
        event Action ExitClicked;
        event Action ContinueClicked;
        event Action SharedClicked;
        
        ICollectionSharingPopup WithCollectionItem(CollectionItem item);
    }
}
