/*
 * Holds display and reward settings for personal progressives; delayBetweenFlyRewards is nullable,
 * so an absent value stays distinct from zero.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PersonalProgressiveSettingsDto
    {
        public string valuePattern;
        public bool simpleProgressValue;
        public bool multilevelRewards;
        public bool multipleItems;
        public int v2;
        public float? delayBetweenFlyRewards;
    }
}
