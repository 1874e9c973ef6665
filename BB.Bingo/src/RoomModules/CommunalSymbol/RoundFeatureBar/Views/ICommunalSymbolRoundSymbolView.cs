/*
 * Extends the mod fly animation view with a catch-animation request event and a world position
 * that is read through the property but set through a method. It also adds awaitable calls, each
 * taking a cancellation token, to show the symbol and to fly it to a node.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Bingo.Room.Common.Mods.ModViews;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views
{
	internal interface ICommunalSymbolRoundSymbolView : IModFlyAnimView
	{
		event Action CatchSymbolAnimationRequested;

		Vector2D WorldPosition { get; }
		Task ShowSymbolAsync(CancellationToken token);
		Task FlyToAsync(AbstractNode targetNode, CancellationToken token);
		void SetWorldPosition(Vector2D worldPosition);
	}
}
