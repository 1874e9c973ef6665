/*
 * Event with no payload; the private constructor leaves Default as its one shared instance.
 */
using BB.Controllers;

namespace BB.Features.GiftCenter.Events
{
    public class ForceCloseGiftCenterEvent : IEvent
    {
        public static readonly ForceCloseGiftCenterEvent Default = new ForceCloseGiftCenterEvent();
        
        private ForceCloseGiftCenterEvent() { }
    }
}
