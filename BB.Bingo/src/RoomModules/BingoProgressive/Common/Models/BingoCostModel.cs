/*
 * Pairs a Bff mode id with the bingo cost for that mode.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoCostModel
    {
        public readonly int BffModeId;
        public readonly int Cost;

        public BingoCostModel(int bffModeId, int cost)
        {
            BffModeId = bffModeId;
            Cost = cost;
        }
    }
}
