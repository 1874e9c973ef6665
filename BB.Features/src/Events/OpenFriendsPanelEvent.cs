/*
 * An event carrying the InvitePopupTab to start on, set once in the constructor.
 */
using BB.Controllers;
using BB.Features.InviteFriends;

namespace BB.Features.Events
{
    public class OpenFriendsPanelEvent : IEvent
    {
        public readonly InvitePopupTab StartedTab;

        public OpenFriendsPanelEvent(InvitePopupTab startedTab)
        {
            StartedTab = startedTab;
        }
    }
}
