/*
 * A frame holding an int-to-int options map; IsValid checks only for null, so an empty map is
 * still valid.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class PickOptionFrameModel : FrameModel
    {
        public Dictionary<int, int> Options;

        public bool IsValid => Options != null;
    }
}
