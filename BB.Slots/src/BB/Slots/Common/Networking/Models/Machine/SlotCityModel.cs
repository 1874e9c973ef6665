/*
 * Bundles machine, player state and actions; IsValid dereferences Machine, so Machine must be
 * non-null.
 */
using BB.Slots.Common.Flow;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SlotCityModel
    {
        public MachineModel Machine;
        public PlayerModel PlayerState;
        public MachineActionsModel Actions;
        public bool IsValid => Machine.IsValid && PlayerState != null;
    }
}
