/*
 * Adds the locked-symbol render and the locked node provider, which the locked-symbols engine
 * factory passes on to its engine.
 */
using BB.Features.Reels.Render;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    internal class LockedSymbolsReelsEngineParams : ReelsEngineParams
    {
        public ISymbolRenderNode<StaticSymbolInfo> LockedRender;

        public ILockedNodeProvider LockedNodeProvider;
    }
}
