namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    public class PersonalProgressiveActionDto
    {
        public int goal;
        public int currentValue;
    }
}
