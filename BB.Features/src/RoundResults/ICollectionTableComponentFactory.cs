/*
 * Declares building a collection table component for round results from a collection, its items
 * keyed by int, a city tier and a placeholder size.
 */
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using BB.Features.RoundResults.View.Components;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.RoundResults
{
    public interface ICollectionTableComponentFactory
    {
        ICollectionsTableRoundResultViewComponent Create(Collection collection, Dictionary<int, CollectionItem> collectionItems, ITier tier, Size collectionPlaceholderSize);
    }
}
