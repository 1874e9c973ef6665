/*
 * Disposable mini-game with a priority and hooks for loading, showing, playing and hiding. Showing
 * and loading receive the view context, and the other steps take only a token. OnHideAsync takes
 * no arguments.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.UI.ShowingBehavior;

namespace BB.Bingo.Common.MiniGame.Common
{
	public interface IBingoMiniGame : IDisposable
	{
		RoundMiniGamePriority Priority { get; }

		Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token);
		Task OnHideAsync();
		Task OnShowingAsync(CancellationToken token);
		Task OnShowedAsync(CancellationToken token);
		Task PlayGameAsync(CancellationToken token);
		Task OnHidingAsync(CancellationToken token);
		Task OnHidAsync(CancellationToken token);
		Task LoadingAsync(IViewContext viewContext, CancellationToken token);
	}
}
