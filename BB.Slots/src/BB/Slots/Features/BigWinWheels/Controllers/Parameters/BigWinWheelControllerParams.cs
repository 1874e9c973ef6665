/*
 * Per-wheel setup: the wheel's index and whether it is active.
 */
namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelControllerParams
    {
        public int Index;
        public bool IsActive;
    }
}
