/*
 * Lists bet tiers; MachineModel rejects a structure whose Tiers is null or empty.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BetStructureModel
    {
        public BetTierModel[] Tiers;
    }
}
