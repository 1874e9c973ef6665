/*
 * Declares the contract for a tiered collection table view. It raises ViewReady, takes current and
 * previous tier data, hosts a slider view plus a collection-items view, and is disposable.
 */
using System;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using Monosyne;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public interface ICollectionItemsTableView : INotifyCityLevelChanged, IDisposable
    {
        event Action ViewReady;

        void SetCityTiersData(ITier currentTier, ITier previousTier);
        void AddSliderView(ICityLevelSliderView slider);
        void AddCollectionItemsView(ICollectionItemsView view);
        void RemoveCollectionItemsView();
        void SetSize(CollectionSize size);
        Size GetPlaceholderSize(CollectionSize size);
    }
}
