/*
 * Reels engine that also carries the locked renderer and the locked node provider. It replaces the
 * base update render system with LockedSymbolsUpdateRenderSystem, which receives the base renders,
 * the locked render, and both the internal and the given config.
 */
using BB.Features.Reels;
using BB.Features.Reels.Render;
using BB.Features.Reels.Symbols;
using Monosyne;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsReelsEngine : ReelsEngine
	{
		private readonly ISymbolModel _symbolModel;
		private readonly ILockedNodeProvider _lockedNodeProvider;
		private readonly ISymbolRenderNode<StaticSymbolInfo> _lockedRenderer;
		private readonly global::BB.Features.ReelsEngine.IReelsConfig _config;

		public LockedSymbolsReelsEngine(
			Game game,
			ISymbolModel symbolModel,
			ILockedNodeProvider lockedNodeProvider,
			ISymbolRenderNode<StaticSymbolInfo> staticRenderer,
			ISymbolRenderNode<AnimSymbolInfo> animRenderer,
			ISymbolRenderNode<AnimSymbolInfo> longAnimRenderer,
			ISymbolRenderNode<StaticSymbolInfo> lockedRenderer,
			global::BB.Features.ReelsEngine.IReelsConfig config,
			ISymbolEnumerator symbolEnumerator) :
			base(
				game,
				symbolModel,
				staticRenderer,
				animRenderer,
				longAnimRenderer,
				config,
				symbolEnumerator)
		{
			// Kept only to be passed on in CreateUpdateRenderSystem.
			_symbolModel = symbolModel;
			_lockedNodeProvider = lockedNodeProvider;
			_lockedRenderer = lockedRenderer;
			_config = config;
		}

		protected override global::BB.Features.ReelsEngine.Systems.RenderSystemBase CreateUpdateRenderSystem()
		{
			// The static, anim and long anim renders come from the base class; the locked render
			// and the provider come from this class.
			return new LockedSymbolsUpdateRenderSystem(
				EntitiesEngine,
				_symbolModel,
				_lockedNodeProvider,
				StaticRender,
				AnimRender,
				LongAnimRender,
				_lockedRenderer,
				InternalConfig,
				_config);
		}
	}
}
