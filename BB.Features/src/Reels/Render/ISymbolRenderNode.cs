/*
 * Exposes a render node's list of struct symbol entries; because they are structs, a changed entry
 * must be written back to the list.
 */
using System.Collections.Generic;

namespace BB.Features.Reels.Render
{
    public interface ISymbolRenderNode<T>
        where T : struct, IDrawSymbolInfo
    {
        List<T> DrawableSymbols { get; }
    }
}
