/*
 * An event without data; receiving its type is the whole message.
 */
using BB.Controllers;
using BB.Features.Store.Models;

namespace BB.Features.Events
{
    public class UnlockBalanceUpdateEvent : IEvent
    {
    }
}
