/*
 * Marker event with no data; its type alone asks to close the teams popup.
 */
using BB.Controllers;

namespace BB.Features.Teams.RequestsCenter.Events
{
    public class CloseTeamsPopupEvent : IEvent
    {
    }
}
