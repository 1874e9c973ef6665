/*
 * Scattered symbol win: coins won plus the cells, each a group and order id.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ScatteredSymbolsCellDto
    {
        public int cellGroupId;
        public int cellOrderId;
    }
    
    public class ScatteredSymbolsDto
    {
        public int coinsWon;
        public ScatteredSymbolsCellDto[] cells;
    }
}
