/*
 * A data-free event type deriving from AsyncEvent; its type alone identifies it.
 */
using BB.Controllers;

namespace BB.Features.Teams.Common.Events
{
    public class FindTeamButtonClickedEvent : AsyncEvent
    {
    }
}
