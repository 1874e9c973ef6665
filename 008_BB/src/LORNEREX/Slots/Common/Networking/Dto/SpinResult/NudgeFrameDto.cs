using System.Collections.Generic;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    public class NudgeFrameDto : FrameDto
    {
        public Dictionary<int, int> nudges;
    }
}
