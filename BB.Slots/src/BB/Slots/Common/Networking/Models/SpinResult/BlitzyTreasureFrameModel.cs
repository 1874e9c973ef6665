/*
 * Frame adding only an active flag to the base frame fields.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BlitzyTreasureFrameModel : FrameModel
    {
        public bool IsActive;
    }
}
