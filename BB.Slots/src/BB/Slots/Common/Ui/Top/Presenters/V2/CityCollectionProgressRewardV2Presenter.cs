/*
 * Shows the city collection reward in a text node and switches it to "Completed!" once the
 * collection is done. The constructor hooks collection shown/hidden to hide and show the tooltip
 * container, hooks item-added and progress-updated events, and sets the first text. That text is
 * "Completed!" if the collection is finished, otherwise the repository's current reward if it has
 * one. Progress updates write the new value only while the collection is incomplete, and an added
 * item can switch the text to completed. Dispose removes all four subscriptions.
 */
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Features.User.Inventory.Collections;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Scene.V3;

#nullable enable

namespace BB.Slots.Common.Ui.Top.Presenters.V2
{
    internal class CityCollectionProgressRewardV2Presenter : ITopUiPresenter
    {
        private const string CompletedText = "Completed!";

        private readonly AbstractTextRendererNode _rewardText;
        private readonly AbstractNode _tooltipContainer;
        private readonly Collection _cityItemsCollection;
        private readonly MachineEventsAggregator _eventsAggregator;
        private readonly ICityCollectionProgressDataRepository _collectionProgressRepository;
        private readonly ICollectionsEventProducer _cityCollectionEventProducer;

        public CityCollectionProgressRewardV2Presenter(AbstractTextRendererNode rewardText,
                                                       AbstractNode tooltipContainer,
                                                       Collection cityItemsCollection,
                                                       MachineEventsAggregator eventsAggregator,
                                                       ICollectionsEventProducer cityCollectionEventProducer,
                                                       ICityCollectionProgressDataRepository collectionProgressRepository)
        {
            _rewardText = rewardText;
            _tooltipContainer = tooltipContainer;
            _cityItemsCollection = cityItemsCollection;
            _eventsAggregator = eventsAggregator;
            // The tooltip is hidden while collections are shown and comes back when they are
            // hidden.
            _eventsAggregator.CollectionsShown.Subscribe(BlockPanel);
            _eventsAggregator.CollectionsHidden.Subscribe(UnBlockPanel);

            _collectionProgressRepository = collectionProgressRepository;
            _cityCollectionEventProducer = cityCollectionEventProducer;

            _cityCollectionEventProducer.Added += OnCityCollectionItemAdded;

            if (IsCollectionCompleted())
            {
                _rewardText.ChangeText(CompletedText);
            }
            else
            {
                // With no stored reward, the text keeps whatever it already shows.
                if (_collectionProgressRepository.TryGetCollectionReward(out var currentReward))
                    _rewardText.ChangeText(currentReward.ToCommaSeparatedString());
            }

            _collectionProgressRepository.CityCollectionProgressUpdated += OnCityCollectionProgressUpdated;
        }

        private void BlockPanel()
        {
            _tooltipContainer.Visible = false;
        }

        private void UnBlockPanel()
        {
            _tooltipContainer.Visible = true;
        }

        private void OnCityCollectionItemAdded(CollectionItem item)
        {
            // An added item that leaves the collection incomplete leaves the text as it is until
            // the next progress update.
            if (IsCollectionCompleted())
            {
                _rewardText.ChangeText(CompletedText);
            }
        }

        private void OnCityCollectionProgressUpdated(int value)
        {
            // Once complete, progress values are dropped so "Completed!" stays.
            if (!IsCollectionCompleted())
            {
                _rewardText.ChangeText(value.ToCommaSeparatedString());
            }
        }

        /// <summary>
        /// Top UI state changes have no effect on this presenter.
        /// </summary>
        public void UpdateState(TopUiState state)
        {
        }

        public void Adjust()
        {
        }

        /// <summary>
        /// With HideVisible, an item counts once it exists; otherwise every item must be collected.
        /// An empty Items list counts as completed, because All is true for no elements.
        /// </summary>
        public bool IsCollectionCompleted()
        {
            if (_cityItemsCollection.PostCompleteAction == PostCollectionCompleteAction.HideVisible)
            {
                return _cityItemsCollection.Items.All(i => i.Exists);
            }

            return _cityItemsCollection.Items.All(i => i.IsCollected);
        }

        public void Dispose()
        {
            _eventsAggregator.CollectionsShown.Unsubscribe(BlockPanel);
            _eventsAggregator.CollectionsHidden.Unsubscribe(UnBlockPanel);
            _collectionProgressRepository.CityCollectionProgressUpdated -= OnCityCollectionProgressUpdated;
            _cityCollectionEventProducer.Added -= OnCityCollectionItemAdded;
        }
    }
}
