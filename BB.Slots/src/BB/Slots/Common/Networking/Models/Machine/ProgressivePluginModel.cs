/*
 * Describes progressive jackpots as a machine plugin that MachineModel.TryGetPlugin can find. It
 * gives each jackpot's reset value, the plugin's interval and buffer, and per-tier eligibility
 * with a reset multiplier.
 */
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ProgressiveJackpotModel
    {
        public int JackpotId;
        public int ResetValue;
    }

    public class ProgressiveJackpotPluginModel : IMachinePlugin
    {
        public string Name;
        public int Interval;
        public int Buffer;
        public ProgressiveJackpotModel[] Jackpots;
        public ProgressiveJackpotTierModel[] Tiers;
    }

    public class ProgressiveJackpotTierModel
    {
        public int Tier;
        public JackpotEligibility JackpotEligibility;
        public int ResetMultiplier;
    }
}
