/*
 * Takes symbol descriptions to process and exposes symbol bundles, both as a flat list and grouped
 * by int key. It wraps a node into a SymbolNode under a parent with a naming convention, and finds
 * a bundle by id, optionally searching children.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    public interface ISymbolWrapper
    {
        IReadOnlyDictionary<int, List<SymbolBundle>> SymbolsByGroup { get; }
        IReadOnlyList<SymbolBundle> Symbols { get; }

        void ProcessSymbols(IReadOnlyList<SymbolDescription> symbolDescriptions);

        SymbolNode WrapSymbol(AbstractNode symbol, ContainerNode parent,
            ISymbolNameConvention convention, bool isAnimated);

        SymbolBundle FindSymbol(int id, bool searchChildren = false);
    }
}
