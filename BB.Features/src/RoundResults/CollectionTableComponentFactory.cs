/*
 * Assembles the collection table for the round-results screen from a collection, the city's tier
 * and a placeholder size. Create works out the grid and item dimensions first, builds the model
 * from repository item data and the view from the view factory, links them, and wraps both with
 * the city's item dictionary in a view component. Each helper fetches the tier's sorted items
 * again for itself. Only SmallByTier collections get the extra slider view.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.CollectionItems;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Models.Collections;
using BB.Features.RoundResults.View.Components;
using Monosyne;

namespace BB.Features.RoundResults
{
    /// <summary>
    /// Builds round-result collection tables sized to the placeholder; small-by-tier collections
    /// also get a city level slider.
    /// </summary>
    internal class CollectionTableComponentFactory : ICollectionTableComponentFactory
    {
        /// <summary>
        /// All four dependencies are set once in the constructor and never reassigned, and the
        /// factory keeps no per-call state between Create calls.
        /// </summary>
        private readonly IUiFactory _uiFactory;
        private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
        private readonly ICollectionItemsTableModelsFactory _collectionsTableModelsFactory;
        private readonly ICollectionItemsViewFactory _collectionViewItemsFactory;

        public CollectionTableComponentFactory(IUiFactory uiFactory,
            ICollectionItemsDataRepository collectionItemsDataRepository,
            ICollectionItemsTableModelsFactory collectionsTableModelsFactory,
            ICollectionItemsViewFactory collectionViewItemsFactory)
        {
            _uiFactory = uiFactory;
            _collectionItemsDataRepository = collectionItemsDataRepository;
            _collectionsTableModelsFactory = collectionsTableModelsFactory;
            _collectionViewItemsFactory = collectionViewItemsFactory;
        }

        /// <summary>
        /// The cityCollectionItems dictionary plays no part in sizing or filling the table; it is
        /// only handed to the component, while the table content comes from
        /// collection.GetSortedItems for the tier.
        /// </summary>
        public ICollectionsTableRoundResultViewComponent Create(Collection collection,
            Dictionary<int, CollectionItem> cityCollectionItems, BB.Features.City.Tiers.ITier tier,
            Size placeholderSize)
        {
            // The same tier number drives the table parameters, model and view, so all three see
            // the same sorted items.
            var tierNumber = tier.Number;
            var tableParams = CalculateCollectionTableParameters(collection, placeholderSize, tierNumber);
            var tableModel = CreateCollectionTableModel(tableParams, collection, tierNumber);
            var tableView = CreateCollectionTableView(tableParams, collection, tierNumber);
            // The component later receives this same model instance, so the view and the component
            // share one model.
            tableView.Model = tableModel;

            var collectionsTableRoundResultViewComponent =
                new CollectionsTableRoundResultViewComponent(tableModel, tableView, cityCollectionItems);

            // For any other collection size the component is returned with no slider view set.
            if (collection.Size == CollectionSize.SmallByTier)
            {
                var citySlider = CreateCityLevelSliderView(tier);
                collectionsTableRoundResultViewComponent.SetSliderView(citySlider);
            }

            return collectionsTableRoundResultViewComponent;
        }

        private static bool AllCollectionTiersCompleted(Collection collection) =>
            collection.Items.All(i => i.IsCollected);

        private static CollectionItemsTableParameters CalculateCollectionTableParameters(Collection collection,
            Size tableSize, int tierNumber)
        {
            // Item count is cast to CollectionSize so the converter can map it to a column and row
            // layout.
            var itemsCount = (CollectionSize) collection.GetSortedItems(tierNumber).Length;
            // The RoundResults owner selects this screen's layout for the given item count, and
            // both the column and row numbers come from that single lookup.
            var (columnsNumber, rowNumber) = CollectionItemsTableConverter.ToTable(CollectionItemsTableOwner.RoundResults, itemsCount);

            // Item size derives from the table size and grid, using a minimum item size.
            return CollectionItemsTableParameters.FromMinItemSize(columnsNumber, rowNumber, tableSize.Width, tableSize.Height);
        }

        private Inventory.CollectionItems.Views.ICityLevelSliderView CreateCityLevelSliderView(BB.Features.City.Tiers.ITier tier)
        {
            // The slider starts at the user's tier with its arrow there too; buttons are disabled
            // so it serves only as display.
            var citySlider = _uiFactory.Create<Inventory.CollectionItems.Views.ICityLevelSliderView>(true)
                .WithCurrentUserTier((BB.Features.City.Models.CityTier) tier.Number)
                .WithInitialArrowTier((BB.Features.City.Models.CityTier) tier.Number);
            citySlider.SetButtonsState(false);

            return citySlider;
        }

        private Inventory.CollectionItems.Views.ICollectionItemsView CreateCollectionTableView(CollectionItemsTableParameters tableParams,
            Collection collection, int tierNumber)
        {
            // Each cell shows the item together with its amount; the two flags are combined with
            // bitwise OR into one options value.
            const Inventory.CollectionItems.Views.CollectionItemViewOptions viewOptions =
                Inventory.CollectionItems.Views.CollectionItemViewOptions.CollectionItem |
                Inventory.CollectionItems.Views.CollectionItemViewOptions.Amount;
            var items = collection.GetSortedItems(tierNumber);

            // The view is sized from the computed parameters and is given the sorted item count
            // rather than the raw collection count.
            return _collectionViewItemsFactory.Create(
                tableParams.TableWidth,
                tableParams.TableHeight,
                tableParams.ItemWidth,
                tableParams.ItemHeight,
                items.Length,
                viewOptions);
        }

        private Inventory.CollectionItems.Models.CollectionItemsTableModel CreateCollectionTableModel(CollectionItemsTableParameters tableParams,
            Collection collection, int tierNumber)
        {
            var cityCollectionItems = collection.GetSortedItems(tierNumber);
            // Item models are looked up by the collection's city id for the sorted items, then
            // combined with the table parameters into the model.
            var itemModels = _collectionItemsDataRepository.GetCollectionItemModels(collection.CityId, cityCollectionItems);
            return _collectionsTableModelsFactory.Create(tableParams, itemModels);
        }
    }
}
