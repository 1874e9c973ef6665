/*
 * Delay and duration, in milliseconds, of the credits count-up animation.
 */
namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class EconomyChangeCreditsAnimationConfig
    {
        public int CreditsIncreaseAnimationDelayMs;
        public int CreditsIncreaseAnimationDurationMs;
    }
}
