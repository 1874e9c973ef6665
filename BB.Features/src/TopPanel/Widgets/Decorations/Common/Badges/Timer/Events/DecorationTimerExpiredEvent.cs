/*
 * Marker event with no data, bubbled by the decoration timer controller when its subscribed
 * countdown raises Stopped.
 */
namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer.Events
{
    using BB.Controllers;

    internal class DecorationTimerExpiredEvent : IEvent
    {
    }
}
