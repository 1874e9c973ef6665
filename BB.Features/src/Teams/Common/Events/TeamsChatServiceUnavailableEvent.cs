/*
 * A data-free event implementing IEvent directly rather than deriving from AsyncEvent.
 */
using BB.Controllers;

namespace BB.Features.Teams.Common.Events
{
    public class TeamsChatServiceUnavailableEvent : IEvent
    {
    }
}
