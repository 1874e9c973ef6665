/*
 * Scattered-symbol result: the coins won and the cells hit, each given by cell group and its order
 * within it.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ScatteredSymbolCellModel
    {
        public int CellGroupId;
        public int CellOrderId;
    }

    public class ScatteredSymbolsModel
    {
        public int CoinsWon;
        public ScatteredSymbolCellModel[] Cells;
    }
}
