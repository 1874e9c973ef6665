/*
 * Presents the cards to the scroll view as a one-row table in which each column holds one card
 * view model, and Data returns that model for binding. Helper methods map between view models and
 * indices, replace a card's view model in place, find the next card, and report a one-cell change
 * so the bound view refreshes that card.
 */
using BB.Features.HiddenObjects.Common.Models;
using BB.Utils;
using Monosyne.MVC;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    internal class SagaCardsDataModel : AbstractTableModel
    {
        public SagaCardsDataModel(SagaCardViewModel[] sagaCardViewModels)
        {
            Items = sagaCardViewModels;
        }

        public SagaCardViewModel[] Items { get; }

        public override int RowsCount    => 1;
        public override int ColumnsCount => Items.Length;

        public override object Data(Index index) => GetViewModel(index);

        public Index GetActiveIndex()
        {
            return Index(row: 0, Items.IndexOf(vm => vm.Status == LevelStatus.Active));
        }

        public Index GetIndex(SagaCardViewModel viewModel)
        {
            return Index(row: 0, Items.IndexOf(viewModel));
        }

        public SagaCardViewModel GetViewModel(Index index) => Items[index.Column];

        public void UpdateViewModel(SagaCardViewModel oldViewModel, SagaCardViewModel newViewModel)
        {
            var index = Items.IndexOf(oldViewModel);
            // Items is the array passed to the constructor, so the caller's array sees this
            // replacement too.
            Items[index] = newViewModel;
        }

        /// <summary>
        /// Example: with 5 cards and the fifth one passed in, next is 5, which is not below Length,
        /// so the method returns false.
        /// </summary>
        public bool TryGetNextViewModel(SagaCardViewModel viewModel, out SagaCardViewModel nextViewModel)
        {
            var first = Items.IndexOf(viewModel);
            var next  = first + 1;
            if (first >= 0 && next < Items.Length)
            {
                nextViewModel = Items[next];
                return true;
            }

            nextViewModel = null;
            return false;
        }

        public void RunAnimation(SagaCardViewModel viewModel)
        {
            var index = GetIndex(viewModel);
            // Reports a one-cell change at the card's own index.
            OnDataChanged(index, index, length: 1);
        }
    }
}
