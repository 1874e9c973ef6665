using LORNEREX.Slots.Common.Networking.Dto.Machine;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    public class MachineUpdateDto
    {
        public MachineDto machine;
    }
}
