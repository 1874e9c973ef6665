/*
 * Shows and hides a bet info tooltip in response to the aggregator's ShowBetInfo and HideBetInfo
 * events, by switching the tooltip control to its "show" or "hide" state. The text is set once in
 * the constructor and is not changed afterwards. UpdateState and Adjust do nothing. Dispose
 * removes both subscriptions, and until it runs the aggregator keeps calling this presenter.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    internal class BetInfoPresenter : IBottomUiPresenter
    {
        private readonly ControlNode _tooltip;
        private readonly MachineEventsAggregator _aggregator;

        public BetInfoPresenter(ControlNode tooltip, AbstractTextRendererNode betInfoText, MachineEventsAggregator aggregator, string text)
        {
            _tooltip = tooltip;
            _aggregator = aggregator;

            betInfoText.ChangeText(text);
            _aggregator.ShowBetInfo.Subscribe(ShowInfo);
            _aggregator.HideBetInfo.Subscribe(HideInfo);
        }

        private void ShowInfo()
        {
            _tooltip.ToState("show");
        }

        private void HideInfo()
        {
            _tooltip.ToState("hide");
        }

        public void UpdateState(BottomUiState state)
        {

        }

        public void Adjust()
        {
        }

        public void Dispose()
        {
            _aggregator.ShowBetInfo.Unsubscribe(ShowInfo);
            _aggregator.HideBetInfo.Unsubscribe(HideInfo);
        }
    }
}
