/*
 * Spin controller input: the view whose WheelContainers host each wheel, and the model listing
 * wheels and active indexes.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsSpinControllerParams
    {
        public IBigWinWheelsView View;
        public BigWinWheelsModel Model;
    }
}
