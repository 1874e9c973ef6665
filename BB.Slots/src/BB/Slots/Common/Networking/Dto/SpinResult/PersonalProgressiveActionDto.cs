/*
 * Per-spin personal progressive state: current value against the goal.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PersonalProgressiveActionDto
    {
        public int goal;
        public int currentValue;
    }
}
