/*
 * Holds whether Wheel of Offers progress is available and, when built with the two-argument
 * constructor, its progress model. The one-argument constructor leaves Data null, so callers check
 * IsAvailable before reading Data.
 */
using BB.Features.WheelOfOffers.Models;

namespace BB.Bingo.RoomModules.WheelOfOffers.Common.Models
{
    public class WheelOfOffersProgressInfo
    {
        public bool IsAvailable { get; }
        public WheelProgressModel Data { get; }

        public WheelOfOffersProgressInfo(bool isAvailable, WheelProgressModel data)
            : this(isAvailable)
        {
            Data = data;
        }

        public WheelOfOffersProgressInfo(bool isAvailable)
        {
            IsAvailable = isAvailable;
        }
    }
}
