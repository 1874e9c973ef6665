/*
 * Frame mapping int keys to pick options, each of which carries only a label.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PickOptionDto
    {
        public int label;
    }
    
    public class PickOptionFrameDto : FrameDto
    {
        public Dictionary<int, PickOptionDto> pickOptions;
    }
}
