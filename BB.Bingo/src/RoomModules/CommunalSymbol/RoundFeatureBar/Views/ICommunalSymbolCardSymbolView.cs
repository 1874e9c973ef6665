/*
 * Describes a disposable card symbol view that is placed by world position. It can fly either to a
 * target node or out, each call awaitable, taking a cancellation token and following a
 * CommunalSymbolFlyDirection.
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
	internal interface ICommunalSymbolCardSymbolView : IContentView, IDisposableOwner, IDisposable
	{
		void SetWorldPosition(Vector2D worldPosition);
		Task FlyToAsync(AbstractNode target, CommunalSymbolFlyDirection direction, CancellationToken token);
		Task FlyOutAsync(CommunalSymbolFlyDirection direction, CancellationToken token);
	}
}
