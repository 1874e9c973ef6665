/*
 * Runs a mini-game through loading, showing, play and hiding in that order, and hides the room
 * layout only while the game plays.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using Core.Utils;

namespace BB.Bingo.Common.Minigame.Common
{
	internal class ShowBingoMiniGameCommand : IShowBingoMiniGameCommand
	{
		private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

		public ShowBingoMiniGameCommand(IBingoRoomLayoutView bingoRoomLayoutView)
		{
			_bingoRoomLayoutView = bingoRoomLayoutView;
		}

		public async Task ExecuteAsync(IBingoMiniGame game, IViewContext viewContext, CancellationToken token)
		{
			await new Flow(token, nameof(ShowBingoMiniGameCommand))
				.WithTask(() => game.LoadingAsync(viewContext, token))
				.WithTask(() => game.OnShowingAsync(token))
				.WithTask(() => game.OnShowAsync(viewContext, new GenericShowingBehavior { ShowOptions = ShowingBehaviorOptions.WithAnimation }, token))
				.WithTask(() => game.OnShowedAsync(token))
				.Run();
			// If the token is cancelled by the end of showing, play and the whole hide phase are
			// skipped.
			if (token.IsCancellationRequested)
			{
				return;
			}
			// The finally brings the room layout back even when play throws or is cancelled.
			try
			{
				_bingoRoomLayoutView.Hide();
				await game.PlayGameAsync(token);
			}
			finally
			{
				_bingoRoomLayoutView.Show();
			}
			// OnHideAsync takes no token, so the flow calls it directly as a method group.
			await new Flow(token, nameof(ShowBingoMiniGameCommand))
				.WithTask(() => game.OnHidingAsync(token))
				.WithTask(game.OnHideAsync)
				.WithTask(() => game.OnHidAsync(token))
				.Run();
		}
	}
}
