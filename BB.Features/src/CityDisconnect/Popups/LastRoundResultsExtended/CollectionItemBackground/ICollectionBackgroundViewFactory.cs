/*
 * Declares a factory of collection item backgrounds. It takes an amount, a size-to-view factory
 * for the inner content, and a flag to hide the background, which is off by default.
 */
using System;
using BB.Assets;
using Monosyne;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.CollectionItemBackground
{
    internal interface ICollectionBackgroundViewFactory
    {
        ICollectionItemBackgroundView Create(
            long amount,
            Func<Size, IContentView> innerViewFactory,
            bool hideBackground = false);
    }
}
