/*
 * Settings read from the JSON config: the number of fly views of each kind and a delay in
 * milliseconds.
 */
namespace BB.Features.LoginRewards.Infra
{
    internal class LoginRewardsAnimationConfig
    {
        public int flyCreditsCount;

        public int flyPowerupsCount;

        public int flyDelayMs;
    }
}
