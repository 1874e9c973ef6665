/*
 * An async event that wraps a GiftCenterOpeningParameters value, stored as given in a readonly
 * field at construction.
 */
using BB.Controllers;
using BB.Features.GiftCenter;

namespace BB.Features.Events
{
    public class OpenGiftCenterEvent : AsyncEvent
    {
        public readonly GiftCenterOpeningParameters GiftCenterOpeningParameters;

        public OpenGiftCenterEvent(GiftCenterOpeningParameters openingParameters)
        {
            GiftCenterOpeningParameters = openingParameters;
        }
    }
}
