/*
 * Holds a machine model; IsMachineUpdatePending is true exactly when that model is not null.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MachineUpdateModel
    {
        public MachineModel Model;

        public bool IsMachineUpdatePending => Model != null;
    }
}
