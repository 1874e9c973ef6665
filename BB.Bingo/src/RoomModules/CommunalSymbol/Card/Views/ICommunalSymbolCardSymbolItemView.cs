/*
 * Describes a disposable symbol item view. It raises an event when the symbol lands and offers an
 * awaitable show for a given column index that takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
	internal interface ICommunalSymbolCardSymbolItemView : IContentView, IDisposableOwner, IDisposable
	{
		event Action CardSymbolLanded;

		Task ShowAsync(int columnIndex, CancellationToken token);
	}
}
