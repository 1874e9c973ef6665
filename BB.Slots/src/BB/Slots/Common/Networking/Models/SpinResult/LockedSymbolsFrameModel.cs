/*
 * Frame listing the positions whose symbols are locked.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class LockedSymbolsFrameModel : FrameModel
    {
        public LockedPositionModel[] LockedPositions;
    }
}
