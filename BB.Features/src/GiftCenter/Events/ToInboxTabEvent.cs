/*
 * Event with no payload; Default is the only instance, since construction is private.
 */
using BB.Controllers;

namespace BB.Features.GiftCenter.Events
{ 
    internal class ToInboxTabEvent : IEvent
    {
        public static readonly ToInboxTabEvent Default = new ToInboxTabEvent();
        
        private ToInboxTabEvent() { }
    }
}
