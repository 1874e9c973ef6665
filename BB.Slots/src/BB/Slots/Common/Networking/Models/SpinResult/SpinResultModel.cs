/*
 * Full spin response: frames, machine actions, client actions and a machine update, with an
 * IsValid flag that is set from outside instead of computed here.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class SpinResultModel
    {
        public FrameModel[] Frames;
        public MachineActionsModel Actions;
        public ClientActionsModel ClientActions;
        public MachineUpdateModel MachineUpdate;
        public bool IsValid { get; set; }
    }
}
