/*
 * Mutable holder that pairs the wheels view with the frame model for a purchase step.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsPurchaseControllerParams
    {
        public IBigWinWheelsView View;
        public BigWinWheelsFrameModel Frame;
    }
}
