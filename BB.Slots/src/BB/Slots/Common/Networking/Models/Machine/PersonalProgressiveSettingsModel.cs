/*
 * Settings for personal progress: a value pattern, flags for the simple, V2, multi-level and
 * multiple-item modes, and a delay between flying rewards.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PersonalProgressiveSettingsModel
    {
        public string ValuePattern;
        public bool IsSimpleProgress;
        public bool IsProgressV2;
        public bool IsMultiLevelRewards;
        public bool MultipleItems;
        public float DelayBetweenFlyRewards;
    }
}
