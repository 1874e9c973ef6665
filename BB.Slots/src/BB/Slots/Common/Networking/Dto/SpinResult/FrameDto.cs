/*
 * Serves as the base for spin result frames, holding an id, a name, an apparatus number and the
 * frame's raw JSON object in data.
 */
using Newtonsoft.Json.Linq;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class FrameDto
    {
        public int id;
        public string name;
        public int apparatus;
        public JObject data;
    }
}
