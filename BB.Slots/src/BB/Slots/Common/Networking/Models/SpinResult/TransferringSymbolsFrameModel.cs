/*
 * A frame describing symbol transfers. Each source cell group lists cells moving to a target cell
 * group, from one row to another, with the symbol ids before and after.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class TransferringSymbolsCellModel
    {
        public int ToCellGroupId;
        public int FromRow;
        public int ToRow;
        public int FromSymbolId;
        public int ToSymbolId;
    }

    public class TransferringSymbolsReelModel
    {
        public int FromCellGroupId;
        public TransferringSymbolsCellModel[] Cells;
    }

    public class TransferringSymbolsFrameModel : FrameModel
    {
        public TransferringSymbolsReelModel[] Reels;
    }
}
