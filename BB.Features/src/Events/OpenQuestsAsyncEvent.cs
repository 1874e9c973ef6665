/*
 * A data-free async event; its type alone carries the request.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class OpenQuestsAsyncEvent : AsyncEvent
    {
    }
}
