/*
 * Pairs a symbol id with the id of its reference symbol.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ReferenceSymbolDto
    {
        public int id;
        public int referenceSymbolId;
    }
}
