/*
 * Holds one symbol's wrapped static, animated and blurred nodes, its enumeration entry and its
 * source description. All fields are readonly once built. SymbolModel builds one for each usable
 * description and chooses among the three nodes in GetSymbol.
 */
using BB.Features.Reels.Symbols;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class Symbol
    {
        public readonly SymbolNode StaticNode;
        public readonly SymbolNode AnimatedNode;
        public readonly SymbolNode BlurredNode;
        public readonly EnumerationSymbol EnumerationInfo;
        public readonly ReelSymbolModel Description;

        public Symbol(SymbolNode staticNode, SymbolNode animatedNode, SymbolNode blurredNode,
            EnumerationSymbol enumerationInfo, ReelSymbolModel description)
        {
            StaticNode = staticNode;
            AnimatedNode = animatedNode;
            BlurredNode = blurredNode;
            EnumerationInfo = enumerationInfo;
            Description = description;
        }
    }
}
