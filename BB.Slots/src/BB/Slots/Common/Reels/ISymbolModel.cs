/*
 * Looks up a symbol's node, its description, its sound, or the node and description together
 * through an out parameter, each from a SymbolLookupInfo.
 */
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Reels
{
    public interface ISymbolModel
    {
        SymbolNode GetSymbol(SymbolLookupInfo info);
        SymbolNode GetSymbolWithDescription(SymbolLookupInfo info, out SymbolDescription description);
        ISlotSound GetSymbolSound(SymbolLookupInfo info);
        SymbolDescription GetSymbolDescription(SymbolLookupInfo info);
    }
}
