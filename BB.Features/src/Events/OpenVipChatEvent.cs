/*
 * An event with no fields; sending its type is the entire signal.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class OpenVipChatEvent : IEvent
    {
    }
}
