/*
 * A data-free event; its type alone signals the request.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class OpenBingoPointsEvent : IEvent
    {
    }
}
