/*
 * Pairs a symbol id with a reference symbol id; super stack frames list these pairs.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ReferenceSymbolModel
    {
       public int SymbolId;
       public int ReferenceSymbolId;
    }
}
