/*
 * Describes locked reel positions sent in a spin frame; LockedSymbolsDto inherits the frame's id,
 * name, apparatus and raw data from FrameDto.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class LockedPositionDto
    {
        public int groupId;
        public int orderId;
        public int symbolId;
    }

    public class LockedSymbolsDto : FrameDto
    {
        public int version;
        public LockedPositionDto[] lockedPositions;
    }
}
