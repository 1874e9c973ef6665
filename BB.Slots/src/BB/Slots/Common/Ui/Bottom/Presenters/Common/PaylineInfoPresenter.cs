/*
 * Shows payline text when the aggregator raises ShowPaylineInfo and clears it on HidePaylineInfo,
 * by driving the container's "default" and "show" states. UpdateState and Adjust do nothing.
 * Dispose removes both subscriptions.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    internal class PaylineInfoPresenter : IBottomUiPresenter
    {
        private readonly ControlNode _container;
        private readonly MachineEventsAggregator _aggregator;
        private readonly AbstractTextRendererNode _text;

        public PaylineInfoPresenter(ControlNode container, AbstractTextRendererNode infoText, MachineEventsAggregator aggregator)
        {
            _container = container;
            _aggregator = aggregator;
            _text = infoText;
            _aggregator.ShowPaylineInfo.Subscribe(ShowInfo);
            _aggregator.HidePaylineInfo.Subscribe(HideInfo);
        }

        private void ShowInfo(string text)
        {
            _text.ChangeText(text);
            // Going to "default" before "show" means each new text goes through the default state,
            // even while the info is already shown.
            _container.ToState("default");
            _container.ToState("show");
        }

        private void HideInfo()
        {
            // Hiding clears the text and returns to "default" without any separate hide state.
            _text.ChangeText(string.Empty);
            _container.ToState("default");
        }

        public void UpdateState(BottomUiState state)
        {
            
        }

        public void Adjust()
        {
           
        }

        public void Dispose()
        {
            _aggregator.ShowPaylineInfo.Unsubscribe(ShowInfo);
            _aggregator.HidePaylineInfo.Unsubscribe(HideInfo);
        }
    }
}
