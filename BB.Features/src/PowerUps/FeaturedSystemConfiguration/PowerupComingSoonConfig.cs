/*
 * Game config carrying an array of power-up ids in powerupId.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.PowerUps.FeaturedSystemConfiguration
{
    public class PowerupComingSoonConfig : GameConfigBase
    {
        public int[] powerupId;
    }
}
