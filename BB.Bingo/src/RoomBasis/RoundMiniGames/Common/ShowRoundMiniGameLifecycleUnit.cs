/*
 * Start loads the mini-game and runs its showing calls in order, with animation. Play hides the
 * room layout for the length of the game and always shows it again, even when the game throws or
 * is cancelled. Finish runs the hiding calls and then always disposes the mini-game, so this unit
 * owns it and it cannot be shown again afterwards.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Flows.Units;
using BB.UI.ShowingBehavior;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// One mini-game as a flow unit, in the steps ShowBingoMiniGameCommand takes: loading and
    /// showing on start, playing with the room layout hidden, hiding and disposing on finish.
    /// </summary>
    internal class ShowRoundMiniGameLifecycleUnit : LifecycleUnitBase, IShowRoundMiniGameLifecycleUnit
    {
        private readonly IBingoMiniGame _miniGame;
        private readonly IViewContext _viewContext;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        public ShowRoundMiniGameLifecycleUnit(IBingoMiniGame miniGame, IViewContext viewContext, IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _miniGame = miniGame;
            _viewContext = viewContext;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        protected override async Task OnStartAsync(CancellationToken token)
        {
            await _miniGame.LoadingAsync(_viewContext, token);
            await _miniGame.OnShowingAsync(token);
            // The show step always animates, through GenericShowingBehavior with WithAnimation.
            await _miniGame.OnShowAsync(_viewContext, new GenericShowingBehavior { ShowOptions = ShowingBehaviorOptions.WithAnimation }, token);
            await _miniGame.OnShowedAsync(token);
        }

        protected override async Task OnPlayAsync(CancellationToken token)
        {
            // If cancellation arrives before play, the layout is never hidden and the game is not
            // played.
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                _bingoRoomLayoutView.Hide();
                await _miniGame.PlayGameAsync(token);
            }
            finally
            {
                // Runs even when PlayGameAsync throws or is cancelled, so the room never stays
                // hidden.
                _bingoRoomLayoutView.Show();
            }
        }

        protected override async Task OnFinishAsync(CancellationToken token)
        {
            try
            {
                await _miniGame.OnHidingAsync(token);
                await _miniGame.OnHideAsync();
                await _miniGame.OnHidAsync(token);
            }
            finally
            {
                // Disposal runs even if a hiding step throws.
                _miniGame.Dispose();
            }
        }
    }
}
