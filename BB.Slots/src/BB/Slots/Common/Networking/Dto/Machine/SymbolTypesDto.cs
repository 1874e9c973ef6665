/*
 * Maps a numeric symbol type id to its text label.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class SymbolTypesDto
    {
        public int symbolTypeId;
        public string label;
    }
}
