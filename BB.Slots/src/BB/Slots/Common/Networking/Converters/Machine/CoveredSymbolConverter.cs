/*
 * Maps a covered-symbol DTO into its model field by field: the symbol it replaces, the symbol it
 * becomes, and the level.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class CoveredSymbolConverter
    {
        public static CoveredSymbolModel ToModel(this CoveredSymbolDto dto)
        {
            return new CoveredSymbolModel
            {
                FromSymbolId = dto.fromSymbolId,
                ToSymbolId = dto.toSymbolId,
                Level = dto.level
            };
        }
    }
}
