/*
 * Forwards clicks on the buy-coins button as BuyClicked, and disables the button while collections
 * are shown, enabling it again when they hide. Dispose undoes all three subscriptions made in the
 * constructor.
 */
using System;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
    internal class BuyCoinsPresenter : ITopUiPresenter
    {
        private readonly ButtonNode _button;
        private readonly MachineEventsAggregator _aggregator;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers never hits a null
        /// delegate.
        /// </summary>
        public event Action BuyClicked = () => { };

        public BuyCoinsPresenter(ButtonNode button, MachineEventsAggregator aggregator)
        {
            _button = button;
            _button.Clicked += ButtonOnClicked;
            _aggregator = aggregator;
            _aggregator.CollectionsShown.Subscribe(BlockButton);
            _aggregator.CollectionsHidden.Subscribe(UnBlockButton);
        }

        private void ButtonOnClicked()
        {
            BuyClicked();
        }

        private void BlockButton() => 
            _button.Disabled = true;

        private void UnBlockButton() =>
            _button.Disabled = false;

        /// <summary>
        /// Nothing in this presenter depends on top-UI state or layout, so both are no-ops.
        /// </summary>
        public void UpdateState(TopUiState state)
        {
        }

        public void Adjust()
        {
        }

        public void Dispose()
        {
            _button.Clicked -= ButtonOnClicked;
            _aggregator.CollectionsShown.Unsubscribe(BlockButton);
            _aggregator.CollectionsHidden.Unsubscribe(UnBlockButton);
        }
    }
}
