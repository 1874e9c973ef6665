/*
 * Bubbling event that the credits controller dispatches when the decoration carousel starts,
 * carrying the timer flag it computed.
 */
namespace BB.Features.TopPanel.Widgets.Credits.Events
{
    using BB.Controllers;

    public class CreditsWidgetUpdatedEvent : IEvent
    {
        public readonly bool SaleTimerHidden;

        public CreditsWidgetUpdatedEvent(bool saleTimerHidden)
        {
            SaleTimerHidden = saleTimerHidden;
        }
    }
}
