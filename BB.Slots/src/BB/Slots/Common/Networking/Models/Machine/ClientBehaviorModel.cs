/*
 * Timing and motion settings for an apparatus's reels: spin speed, speed-up, duration, overshoot,
 * snapback and delays. It also carries optional settings for the tumble, personal progressive,
 * locked-symbol and expanding-wild features.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ClientBehaviorModel
    {
        public int BehaviorId;
        public int SpinSpeed;
        public int SpeedUp;
        public int SpinDuration;
        public int OvershootValue;
        public int OvershootTime;
        public int SnapbackTime;
        public int ReelDelay;
        public int StopDelay;
        public int AutospinDelay;
        public string Description;
        public TumbleSettingsModel TumbleSettings;
        public PersonalProgressiveSettingsModel PersonalProgressiveSettings;
        public LockedSymbolsSettingsModel LockedSymbolsSettings;
        public ExpandingWildSettingsModel ExpandingWildSettings;

        /// <summary>
        /// Tumble behavior depends only on whether TumbleSettings is present; no separate flag is
        /// checked.
        /// </summary>
        public bool HasTumbleBehavior => TumbleSettings != null;
    }
}
