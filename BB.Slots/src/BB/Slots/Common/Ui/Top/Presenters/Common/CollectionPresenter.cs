/*
 * Drives the top-bar collection button. It shows a collected/total counter for the current city
 * tier, raises OpenCollections when clicked, and disables itself while the collections panel is
 * shown. The total is counted once at construction. The collected count is recounted whenever the
 * collections event producer reports an added item. Dispose removes all four subscriptions made in
 * the constructor.
 */
using System;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
    internal class CollectionPresenter : ITopUiPresenter
    {
        private readonly ButtonNode _button;
        private readonly BitmapTextNode _stateText;
        private readonly Collection _collection;
        private readonly CityTier _currentTier;
        private readonly MachineEventsAggregator _aggregator;
        private readonly ICollectionsEventProducer _eventProducer;

        /// <summary>
        /// Fixed at construction for the tier given then. Only the collected count is refreshed
        /// later.
        /// </summary>
        private readonly int _overallItemsCount;

        private int _collectedItemsCount;

        public CollectionPresenter(ButtonNode button,
            BitmapTextNode stateText,
            Collection collection,
            CityTier currentTier,
            MachineEventsAggregator aggregator,
            ICollectionsEventProducer eventProducer)
        {
            _button = button;
            _stateText = stateText;
            _collection = collection;
            _currentTier = currentTier;
            _aggregator = aggregator;
            _eventProducer = eventProducer;
            _overallItemsCount = collection.GetItemsCount(_currentTier);
            // Counted before SetCollectionText, which needs both numbers.
            _collectedItemsCount = GetCollectedItemsCount();

            _aggregator.CollectionsShown.Subscribe(BlockButton);
            _aggregator.CollectionsHidden.Subscribe(UnBlockButton);

            _eventProducer.Added += EventProducerOnAdded;
            button.Clicked += OpenPanel;

            SetCollectionText();
        }

        /// <summary>
        /// This runs alongside BlockButton and UnBlockButton, so whichever runs last decides the
        /// button's Disabled value.
        /// </summary>
        public void UpdateState(TopUiState state)
        {
            _button.Disabled = state.CollectionButtonState.IsDisabled;
        }

        public int CollectedItemsCount => _collectedItemsCount;

        /// <summary>
        /// The counting method depends on the collection's post-complete action.
        /// AddAsAdditionalItems uses the by-amount count, and every other action uses the plain
        /// collected count.
        /// </summary>
        private int GetCollectedItemsCount()
        {
            return _collection.PostCompleteAction != PostCollectionCompleteAction.AddAsAdditionalItems
                ? _collection.GetCollectedItemsCount(_currentTier)
                : _collection.GetCollectedItemsByAmountCount(_currentTier);
        }

        /// <summary>
        /// The added item itself is ignored. The whole count is recomputed and the text redrawn.
        /// </summary>
        private void EventProducerOnAdded(CollectionItem collectionItem)
        {
            _collectedItemsCount = GetCollectedItemsCount();
            SetCollectionText();
        }

        private void SetCollectionText()
        {
            // Shown as collected over total, for example "3/10".
            _stateText.ChangeText($"{_collectedItemsCount}/{_overallItemsCount}");
        }

        private void OpenPanel()
        {
           _aggregator.OpenCollections.Raise();
        }

        private void BlockButton()
        {
            _button.Disabled = true;
        }

        private void UnBlockButton()
        {
            _button.Disabled = false;
        }

        public void Adjust()
        {

        }

        public void Dispose()
        {
            _button.Clicked -= OpenPanel;
            _aggregator.CollectionsShown.Unsubscribe(BlockButton);
            _aggregator.CollectionsHidden.Unsubscribe(UnBlockButton);
            _eventProducer.Added -= EventProducerOnAdded;
        }
    }
}
