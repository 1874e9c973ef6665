/*
 * Marker event with no data; its type alone signals hiding the spinner overlay.
 */
using BB.Controllers;

namespace BB.Features.Teams.RequestsCenter.Events
{
    public class TeamHideSpinnerOverlayEvent : IEvent
    {
    }
}
