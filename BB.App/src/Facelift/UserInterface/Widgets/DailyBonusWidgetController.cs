/*
 * Opens the daily bonus popup when the lobby widget is clicked. It then dispatches a bubbling
 * closed event once the open command's task completes. The click handler is only attached between
 * OnStart and OnStop.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Controllers;
using BB.Features.DailyBonus.Events;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class DailyBonusWidgetController : ControllerBase
    {
        private readonly IDailyBonusWidgetComponent _component;
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;

        public DailyBonusWidgetController(
            IDailyBonusWidgetComponent component,
            IOpenDailyBonusCommand openDailyBonusCommand)
        {
            _component = component;
            _openDailyBonusCommand = openDailyBonusCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _component.Clicked += OnClicked;
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
        }

        protected override void OnDispose()
        {
        }

        private async void OnClicked()
        {
            // The arguments pass a fixed text label, a null string, the open-without-acceptance
            // flow type and a true flag to the command.
            await _openDailyBonusCommand.ExecuteAsync(this, "New lobby widget", (string)null, DailyBonusPopupControllerFlowType.OpenWithoutAcceptance, true);
            // This runs only after the awaited command finishes, so ancestors that handle the
            // bubbling event see it after the popup flow is over.
            DispatchBubblingEvent(new DailyBonusClosedEvent());
        }
    }
}
