/*
 * Holds the shifting id taken from the round symbol DTO.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolRoundSymbolModel
    {
        public readonly int ShiftingId;
        
        public CommunalSymbolRoundSymbolModel(int shiftingId)
        {
            ShiftingId = shiftingId;
        }
    }
}
