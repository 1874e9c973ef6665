/*
 * Internal event with no payload; the private constructor leaves Default as its only instance.
 */
using BB.Controllers;

namespace BB.Features.GiftCenter.Events
{
    internal class LockGiftboxContentEvent : IEvent
    {
        public static readonly LockGiftboxContentEvent Default = new LockGiftboxContentEvent();
        
        private LockGiftboxContentEvent() { }
    }
}
