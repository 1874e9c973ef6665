/*
 * Spin or event result as deserialized by Newtonsoft.Json: frames, actions, client actions and
 * machine update. Frames are read through a custom converter, and SlotServiceApiDecorator may
 * append a frame to this array after deserialization.
 */
using BB.Slots.Common.Networking.Converters.Dto;
using BB.Slots.Common.Networking.Dto.SpinResult;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Models
{
    public class SpinResultDataModel
    {
        [JsonConverter(typeof(FrameDtoConverter))] public FrameDto[] frames;
        public ActionDto[] actions;
        public ClientActionsDto clientActions;
        public MachineUpdateDto machineUpdate;
    }
}
