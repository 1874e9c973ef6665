/*
 * Owns the list of saga level cards: builds a view model for each level card model, places them in
 * the carousel's table model, centers the active card, and turns card events into this unit's
 * events. The TableModel setter moves the click and animation subscriptions from the old items to
 * the new ones, so every replacement, including the null set in Dispose, leaves no handlers on
 * discarded cards. Completing a level scrolls to the active card and advances its status, then
 * does the same for the next card, with scrolling blocked throughout. Initialize fills TableModel,
 * and the methods that read its items depend on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Minigame.Saga.Components;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using BB.Features.HiddenObjects.Common.Models;
using Core.Utils;
using BB.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Units
{
    class HiddenObjectsCardsUnit : IHiddenObjectsCardsUnit
    {
        private readonly IHiddenObjectsSagaCardsComponent _cardsComponent;
        /// <summary>
        /// Read only by Initialize; Update builds from the array it is given without storing it.
        /// </summary>
        private readonly LevelCardModel[] _levels;

        public event Action<int> ShowLevelRequested = _ => { };
        public event Action LastLevelReached = () => { };

        public HiddenObjectsCardsUnit(IHiddenObjectsSagaCardsComponent cardsComponent, LevelCardModel[] levels)
        {
            _cardsComponent = cardsComponent;
            _levels = levels;
        }

        private SagaCardsDataModel TableModel
        {
            get => _cardsComponent.TableModel;
            set
            {
                // Handlers are removed from the old items before the component receives the new
                // model.
                if (TableModel != null)
                {
                    foreach (var sagaCard in TableModel.Items)
                    {
                        sagaCard.Clicked -= OnLevelCardClicked;
                        sagaCard.AnimationRequested -= OnAnimationRequested;
                    }
                }

                _cardsComponent.TableModel = value;

                if (TableModel != null)
                {
                    foreach (var sagaCard in TableModel.Items)
                    {
                        sagaCard.Clicked += OnLevelCardClicked;
                        sagaCard.AnimationRequested += OnAnimationRequested;
                    }
                }
            }
        }

        public void Initialize()
        {
            UpdateLevels(_levels);
            _cardsComponent.Centered += OnCentered;
        }

        public async Task UpdateActiveLevelAsync(LevelCardModel newLevelCardModel, CancellationToken token)
        {
            // First throws InvalidOperationException when no card is Active.
            var activeViewModel = TableModel.Items.First(vm => vm.Status == LevelStatus.Active);
            // The view is updated before the view model's data, so a cancellation here leaves the
            // old data in the model.
            await activeViewModel.RequestUpdateViewAsync(newLevelCardModel, token);
            if (token.IsCancellationRequested)
                return;

            activeViewModel.UpdateData(newLevelCardModel);
        }

        public async Task CompleteActiveAndUnlockNextAsync(CancellationToken token)
        {
            // Scrolling stays blocked for the whole sequence and is restored when the using block
            // exits, including on the early cancellation return.
            using (_cardsComponent.BlockScroll())
            {
                var activeViewModel = TableModel.Items.First(vm => vm.Status == LevelStatus.Active);
                await ChangeStatusToNextAsync(activeViewModel);

                if (token.IsCancellationRequested)
                    return;

                // If the active card is the last item, only its own status changes. With five
                // cards and index 3 active, the next card is index 4, the last one, so
                // LastLevelReached fires before that card is advanced.
                if (TableModel.TryGetNextViewModel(activeViewModel, out var nextViewModel))
                {
                    if (TableModel.Items.Last() == nextViewModel)
                        LastLevelReached();

                    await ChangeStatusToNextAsync(nextViewModel);
                }
            }

            Task ChangeStatusToNextAsync(SagaCardViewModel viewModel)
            {
                // The scroll to the card is added to the Flow before the request for its next
                // status.
                return new Flow(token, "ChangeStatusToNextAsync")
                    .WithTask(() => _cardsComponent.ScrollToAsync(TableModel.GetIndex(viewModel), token))
                    .WithTask(() => viewModel.RequestNextStatusAsync(token))
                    .Run();
            }
        }

        public void Update(LevelCardModel[] levels)
        {
            UpdateLevels(levels);
        }

        public void Dispose()
        {
            _cardsComponent.Centered -= OnCentered;
            TableModel = null;
        }

        /// <summary>
        /// Every call builds fresh view models and recenters the carousel on the active index.
        /// </summary>
        private void UpdateLevels(IReadOnlyCollection<LevelCardModel> levelCardModels)
        {
            TableModel = new SagaCardsDataModel(levelCardModels.SelectArray(levelCardModel => new SagaCardViewModel(levelCardModel)));
            _cardsComponent.Center(TableModel.GetActiveIndex());
        }

        /// <summary>
        /// Only centering the Active card blinks its price; CancellationToken.None means nothing
        /// here can cancel the blink.
        /// </summary>
        private async void OnCentered(Monosyne.MVC.Index index)
        {
            var viewModel = TableModel.GetViewModel(index);
            if (viewModel.Status == LevelStatus.Active)
            {
                await viewModel.RequestPriceBlinkAsync(CancellationToken.None);
            }
        }

        private void OnLevelCardClicked(SagaCardViewModel viewModel)
        {
            var index = TableModel.GetIndex(viewModel);
            // Clicks on a card that is not centered within the allowed deviation are ignored, and
            // the event carries the level's Number rather than the table index.
            if (!_cardsComponent.ValidateSelected(index))
                return;

            ShowLevelRequested(viewModel.Number);
        }

        /// <summary>
        /// The animation itself is run by the table model for that card.
        /// </summary>
        private void OnAnimationRequested(SagaCardViewModel viewModel) => TableModel.RunAnimation(viewModel);
    }
}
