/*
 * Frame whose nudges map one int key to one int value.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class NudgeFrameDto : FrameDto
    {
        public Dictionary<int, int> nudges;
    }
}
