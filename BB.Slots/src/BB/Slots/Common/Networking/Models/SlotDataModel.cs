/*
 * Slot data as received: machine and player descriptions plus action and feature lists, whose
 * features SlotDataBody enumerates.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Dto.SpinResult;

namespace BB.Slots.Common.Networking.Models
{
    public class SlotDataModel
    {
        public MachineDto machine;
        public PlayerDto player;
        public ActionDto[] actions;
        public FeatureDto[] features;
    }
}
