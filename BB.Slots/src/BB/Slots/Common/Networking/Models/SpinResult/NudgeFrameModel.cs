/*
 * Frame holding nudges as a map from one int to another.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class NudgeFrameModel : FrameModel
    {
        public Dictionary<int, int> Nudges;
    }
}
