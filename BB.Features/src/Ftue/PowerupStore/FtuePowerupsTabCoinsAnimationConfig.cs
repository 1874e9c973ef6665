/*
 * Loaded config that sets how many coins fly and the stagger, in milliseconds, between their
 * launches.
 */
namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupsTabCoinsAnimationConfig
    {
        public int flyCoinsCount;
        public int flyDelayMs;
    }
}
