/*
 * Mutable holder that pairs the wheels view with the prizes won for a respin step.
 */
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsRespinControllerParams
    {
        public SectorPrize[] PrizesWon;
        public IBigWinWheelsView View;
    }
}
