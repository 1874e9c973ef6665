/*
 * Pairs a symbol type id with its label.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SymbolTypeModel
    {
        public int SymbolTypeId;
        public string Label;
    }
}
