/*
 * Adapts a collection items table view to round results. Won items either raise their amount in
 * the table or animate a city tier on an optional slider. Item ids are resolved against the
 * visible rows through the table model. Ids that are not visible fall back to the slider, using
 * the city tier looked up in the id-keyed collection dictionary. The slider is only used after
 * SetSliderView has supplied it.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.RoundResults.View.Components {
    public class
        CollectionsTableRoundResultViewComponent : ContentViewBase, ICollectionsTableRoundResultViewComponent {
        readonly CollectionItemsTableModel _model;
        readonly ICollectionItemsView _collectionItemsView;
        /// <summary>
        /// Keyed by collection item id; used to find an item's CityTier when the item is not
        /// visible in the table.
        /// </summary>
        readonly Dictionary<int, CollectionItem> _cityCollectionItems;

        public CollectionsTableRoundResultViewComponent(
            CollectionItemsTableModel model,
            ICollectionItemsView collectionItemsView,
            Dictionary<int, CollectionItem> cityCollectionItems) {
            _model = model;
            _collectionItemsView = collectionItemsView;
            _cityCollectionItems = cityCollectionItems;
        }

        public Size CollectionViewSize => _collectionItemsView.DefaultViewItemSize;

        public override ContainerNode Content => _collectionItemsView.Content;

        /// <summary>
        /// The dictionary lookup comes first, so an id missing from it throws even when the item is
        /// in the table. When the item is not in the table and there is no slider, nothing happens.
        /// </summary>
        public void MarkWonItem(int id, long amount) {
            var wonItems = _cityCollectionItems[id];
            if (CheckIsItemExistInTable(id))
                IncreaseItemAmount(id, amount);
            else if (TryGetCityLevelsSliderBarView(out var slider))
                slider.AnimateCityTier(wonItems.CityTier);
        }

        /// <summary>
        /// Fallback order: the visible table row's position, then the slider's tier position,
        /// otherwise Vector2D.Zero left by the failed lookup.
        /// </summary>
        public Vector2D GetItemTargetPosition(int id) {
            if (TryGetItemPosition(id, out var position)) return position;
            {
                if (_cityLevelSliderView != null) {
                    var wonItems = _cityCollectionItems[id];
                    position = _cityLevelSliderView.GetCityTierPosition(wonItems.CityTier);
                }

                return position;
            }
        }

        /// <summary>
        /// Slider tier size only for items absent from the table; table items and the no-slider
        /// case both get the table's default item size.
        /// </summary>
        public Size GetItemTargetSize(int id) {
            if (!CheckIsItemExistInTable(id) && _cityLevelSliderView != null) {
                var wonItems = _cityCollectionItems[id];

                return _cityLevelSliderView.GetCityTierSize(wonItems.CityTier);
            }

            return _collectionItemsView.DefaultViewItemSize;
        }

        public bool TryGetCityLevelsSliderBarView(out ICityLevelSliderView slider) {
            slider = _cityLevelSliderView;
            return _cityLevelSliderView != null;
        }

        /// <summary>
        /// Also passes the slider to the collection view's AddOwnership, tying it to that view.
        /// </summary>
        public void SetSliderView(ICityLevelSliderView levelSliderView) {
            _cityLevelSliderView = levelSliderView;
            _collectionItemsView.AddOwnership(_cityLevelSliderView);
        }

        ICityLevelSliderView _cityLevelSliderView;

        /// <summary>
        /// Disposes only the collection items view; the model and the dictionary are left alone.
        /// </summary>
        protected override void OnDispose() {
            _collectionItemsView.Dispose();
        }

        #region HelperMethods

        /// <summary>
        /// Scans only the rows in VisualIndexes, so an item in the model but not currently laid out
        /// counts as absent.
        /// </summary>
        bool TryGetItemPosition(int id, out Vector2D position) {
            foreach (var item in _collectionItemsView.VisualIndexes) {
                var index = item.Index;
                var viewModel = _model.GetItem(index);
                if (viewModel.Id != id) continue;
                position = viewModel.GetViewPosition();
                return true;
            }

            position = Vector2D.Zero;
            return false;
        }

        bool CheckIsItemExistInTable(int id) {
            foreach (var visIdx in _collectionItemsView.VisualIndexes) {
                var index = visIdx.Index;
                var viewModel = _model.GetItem(index);
                if (viewModel.Id == id)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Updates only the first visible row with a matching id. The model is invalidated even
        /// when no row matches.
        /// </summary>
        void IncreaseItemAmount(int id, long amount) {
            foreach (var visualIndex in _collectionItemsView.VisualIndexes) {
                var viewModel = _model.GetItem(visualIndex.Index);
                if (viewModel.Id != id) continue;
                viewModel.IsForceBlink = true;
                viewModel.ItemAmount += amount;
                viewModel.IsItemSeenByUser = true;
                viewModel.IsItemCollected = true;
                viewModel.IsBakedBackground = true;
                break;
            }

            _model.Invalidate();
        }
        #endregion
    }
}
