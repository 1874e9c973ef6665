/*
 * Says how many times to shift one column. The converter takes both values straight from the
 * column DTO.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolColumnEffectModel
    {
        public readonly int ColumnIndex;
        public readonly int ShiftsNumber;

        public CommunalSymbolColumnEffectModel(int columnIndex, int shiftsNumber)
        {
            ShiftsNumber = shiftsNumber;
            ColumnIndex = columnIndex;
        }
    }
}
