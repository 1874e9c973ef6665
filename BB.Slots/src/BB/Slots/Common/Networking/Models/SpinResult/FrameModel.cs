/*
 * Base frame data shared by every frame subtype here: id, name and apparatus id.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class FrameModel
    {
        public int FrameId;
        public string Name;
        public int ApparatusId;
    }
}
