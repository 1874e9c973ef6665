/*
 * Marker event with no data; its type alone asks to close the invitation popup.
 */
using BB.Controllers;

namespace BB.Features.Teams.RequestsCenter.Events
{
    public class TeamCloseInvitationPopupEvent : IEvent
    {
    }
}
