/*
 * Float values for a coin meter: the start, end and goal.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class UpdateCoinMeterModel
    {
        public float From;
        public float To;
        public float Goal;
    }
}
