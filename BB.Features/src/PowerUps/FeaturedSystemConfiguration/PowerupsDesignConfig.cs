/*
 * Game config carrying a single integer power-up design value, powerupsDesign.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.PowerUps.FeaturedSystemConfiguration
{
    public class PowerupsDesignConfig : GameConfigBase
    {
        public int powerupsDesign;
    }
}
