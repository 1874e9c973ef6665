/*
 * Declares a content view that frames an inner view, with a settable description, an inner view
 * factory that takes a size, and a call that hides the item background.
 */
using System;
using BB.Assets;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.CollectionItemBackground
{
    internal interface ICollectionItemBackgroundView : IContentView
    {
        void SetDescription(string description);
        void SetInnerViewFactory(Func<Monosyne.Size, IContentView> viewFactory);
        void HideItemBackground();
    }
}
