/*
 * Builds the collection-items table shown inside a round-result popup, sized to a given area. The
 * city facade is resolved once in the constructor for the session's city. Each
 * CreateCollectionView call reads the current city tier and completion status from that facade,
 * takes the session's collection items sorted by that tier, and turns them into item models and a
 * table model. It then creates a matching view and wraps the model, the view and the game
 * session's item lookup in a round-result component.
 */
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.RoundResults.View.Components;
using BB.Slots.Common.Data;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
    internal class BlitzyTreasureCollectionTableBuilder : IBlitzyTreasureCollectionTableBuilder
    {
        private const int RowsCount = 2;
        private const int ColumnsCount = 6;

        private readonly ISlotUserSession _slotSession;
        private readonly GameSession _gameSession;

        private readonly ICityFacade _cityFacade;

        private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;
        private readonly ICollectionItemsTableModelsFactory _collectionsTableModelsFactory;
        private readonly ICollectionItemsViewFactory _collectionViewItemsFactory;

        public BlitzyTreasureCollectionTableBuilder(ISlotUserSession slotSession, GameSession gameSession,
            System.Func<int, ICityFacade> cityFacadeFactory,
            ICollectionItemsDataRepository collectionItemsDataRepository,
            ICollectionItemsTableModelsFactory collectionsTableModelsFactory,
            ICollectionItemsViewFactory collectionViewItemsFactory)
        {
            _slotSession = slotSession;
            _gameSession = gameSession;

            // The city id is read once here, so this instance keeps working with the facade of the
            // city the session had at construction.
            _cityFacade = cityFacadeFactory(_slotSession.CityId);

            _collectionItemsDataRepository = collectionItemsDataRepository;
            _collectionsTableModelsFactory = collectionsTableModelsFactory;
            _collectionViewItemsFactory = collectionViewItemsFactory;
        }

        public ICollectionsTableRoundResultViewComponent CreateCollectionView(Size tableSize)
        {
            var collectionItems =
                _slotSession.Collection.GetSortedItems((int)_cityFacade.TiersInfo.GetCityTierInfo().CurrentCityTier);
            // A grid of RowsCount by ColumnsCount cells fitted to tableSize; its table and item
            // dimensions are reused for the view below so the model and the view agree on layout.
            var tableParams =
                CollectionItemsTableParameters.FromMinItemSize(RowsCount, ColumnsCount, tableSize.Width, tableSize.Height);
            // The Final foreground is used only once every collection tier is completed; until
            // then items get the Common one.
            var foregroundType = _cityFacade.TiersInfo.AllCollectionTiersCompleted()
                ? CollectionItemForegroundType.Final
                : CollectionItemForegroundType.Common;
            var collectionItemModels =
                _collectionItemsDataRepository.GetCollectionItemModels(_slotSession.Collection.CityId,
                    collectionItems);
            var tableModel = _collectionsTableModelsFactory.Create(tableParams, collectionItemModels);

            // The view gets one slot per collection item with the Count and Royalty options, and
            // its model is assigned right after creation.
            var tableView = _collectionViewItemsFactory.Create(tableParams.TableWidth, tableParams.TableHeight,
                tableParams.ItemWidth, tableParams.ItemHeight,
                collectionItems.Length, CollectionItemViewOptions.Count | CollectionItemViewOptions.Royalty,
                foregroundType);
            tableView.Model = tableModel;

            return new CollectionsTableRoundResultViewComponent(tableModel, tableView,
                _gameSession.CollectionItemsById);
        }
    }
}
