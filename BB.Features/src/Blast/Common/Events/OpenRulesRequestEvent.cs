/*
 * Synchronous event with no data; the private constructor leaves the static Default as its single
 * shared instance.
 */
using BB.Controllers;

namespace BB.Features.Blast.Common.Events
{
    public class OpenRulesRequestEvent : IEvent
    {
        OpenRulesRequestEvent() { }
        public static readonly OpenRulesRequestEvent Default = new OpenRulesRequestEvent();
    }
}
