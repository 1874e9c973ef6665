/*
 * Event with no payload; the private constructor leaves Default as its only instance.
 */
using BB.Controllers;

namespace BB.Features.GiftCenter.Events
{
    internal class UnlockGiftboxContentEvent : IEvent
    {
        public static readonly UnlockGiftboxContentEvent Default = new UnlockGiftboxContentEvent();
        
        private UnlockGiftboxContentEvent() { }
    }
}
