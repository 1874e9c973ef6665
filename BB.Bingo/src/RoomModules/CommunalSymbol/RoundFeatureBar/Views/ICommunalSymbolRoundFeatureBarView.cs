/*
 * Describes the round feature bar. It raises a request to fly the symbol to the cards, exposes a
 * fly target node and a world position for that flight, switches by mode index, plays catch and
 * throw animations, and resets to a default state. Only the throw animation takes a cancellation
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views
{
	internal interface ICommunalSymbolRoundFeatureBarView : IContentView, IDisposableOwner, IDisposable
	{
		event Action SymbolFlyToCardsRequested;

		AbstractNode SymbolFlyTarget { get; }
		Vector2D SymbolFlyToCardsWorldPosition { get; }

		void SetMode(int modeIndex);
		Task ShowCatchSymbolAnimationAsync();
		Task ShowThrowSymbolAnimationAsync(CancellationToken token);
		void SetDefaultState();
	}
}
