/*
 * Wraps a full machine description sent as an update.
 */
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class MachineUpdateDto
    {
        public MachineDto machine;
    }
}
