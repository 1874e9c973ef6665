/*
 * Coin meter update: float start, end and goal values.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class UpdateCoinMeterDto
    {
        public float from;
        public float to;
        public float goal;
    }
}
