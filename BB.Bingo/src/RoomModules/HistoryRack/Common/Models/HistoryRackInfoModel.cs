/*
 * Immutable pair of flags telling whether the balls rack and the collection rack are shown.
 */
namespace BB.Bingo.RoomModules.HistoryRack.Common.Models
{
    internal class HistoryRackInfoModel
    {
        public readonly bool IsBallsRackShowed;
        public readonly bool IsCollectionRackShowed;

        public HistoryRackInfoModel(bool isBallsRackShowed, bool isCollectionRackShowed)
        {
            IsBallsRackShowed = isBallsRackShowed;
            IsCollectionRackShowed = isCollectionRackShowed;
        }
    }
}
