/*
 * Drives the album screen's open, close and complete animations as named Flow chains, each built
 * from the passed view and token and started with Run. Every chain has the same shape: lock input
 * (navigation, stage indicators, scrolling), swap the pack screen and the album through transition
 * tasks, then release only the input that the resulting screen needs. Album stage content is
 * switched between the start and the finish of a transition, while the cover is mid-way. The only
 * shared state is the data context, which is read for the completion timings.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Views;
using BB.Utils;
using Core.Utils;

namespace BB.Features.PickPack.Animators
{
    internal class AlbumAnimator : IAlbumAnimator
    {
        /// <summary>
        /// Read only by CompleteAlbumAsync, for its delay, scroll and animation durations in
        /// milliseconds.
        /// </summary>
        private readonly IPickPackDataContext _context;
        
        public AlbumAnimator(IPickPackDataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The returned task covers more than the animation. Its last step waits on
        /// CloseAlbumButtonClicked, and the add and remove handlers are passed so the subscription
        /// can be detached. Callers awaiting it therefore resume only once the close button fires;
        /// the token is also handed to that wait. ScrollToStage runs after scrolling is unblocked
        /// and before navigation is unblocked.
        /// </summary>
        public Task OpenAlbumAsync(IMinigameView minigameView, int stage, CancellationToken token)
        {
            // Both tasks in the WithTasks array are created inside one lambda, so the album's
            // finishing transition and the view's open animation start together rather than one
            // after the other.
            return new Flow(token, "Open album")
                .WithVoid(minigameView.BlockNavigation)
                .WithVoid(minigameView.BlockStageIndicators)
                .WithVoid(minigameView.HidePackScreenButtons)
                .WithTask(() => minigameView.HidePacksAsync(token))
                .WithTask(() => minigameView.StartAlbumOpeningTransitionAsync(token))
                .WithVoid(minigameView.Album.ShowStagesContent)
                .WithTasks(()=> new []
                    {
                        minigameView.Album.FinishAlbumOpeningTransitionAsync(token),
                        minigameView.OpenAlbumAsync(token)
                    }
                )
                .WithVoid(minigameView.ShowBackButton)
                .WithVoid(() => minigameView.Album.UnblockScrolling())
                .WithVoid(() => minigameView.Album.ScrollToStage(stage))
                .WithVoid(minigameView.UnblockNavigation)
                .WithTask(() => TaskUtils.FromEventSafe(
                    a => minigameView.CloseAlbumButtonClicked += a,
                    a => minigameView.CloseAlbumButtonClicked -= a,
                    token))
                .Run();
        }

        /// <summary>
        /// Reverses OpenAlbumAsync. With scrolling blocked, the album is first scrolled back to the
        /// bottom, then its content is hidden and the closing transition starts. The pack screen's
        /// buttons, stage indicators and navigation are released only after the packs are shown
        /// again.
        /// </summary>
        public Task CloseAlbumAsync(IMinigameView minigameView, CancellationToken token)
        {
            return new Flow(token, "Close album")
                .WithVoid(minigameView.BlockNavigation)
                .WithVoid(minigameView.HideBackButton)
                .WithVoid(() => minigameView.Album.BlockScrolling())
                .WithTask(() => minigameView.Album.ScrollToBottomAsync())
                .WithVoid(() => minigameView.Album.HideStagesContent(true))
                .WithTasks(()=> new []
                    {
                        minigameView.Album.StartAlbumClosingTransitionAsync(token),
                        minigameView.CloseAlbumAsync(token)
                    }
                )
                .WithTask(() => minigameView.FinishAlbumClosingTransitionAsync(token))
                .WithTask(() => minigameView.ShowPacksAsync(token))
                .WithVoid(minigameView.ShowPackScreenButtons)
                .WithVoid(minigameView.UnblockStageIndicators)
                .WithVoid(minigameView.UnblockNavigation)
                .Run();
        }

        /// <summary>
        /// Runs the same closing steps as CloseAlbumAsync but neither blocks nor unblocks
        /// navigation, and stops after the closing transition. The packs, pack-screen buttons and
        /// stage indicators are left as the opening flow set them, so whatever follows must restore
        /// them.
        /// </summary>
        public Task CloseAlbumForRecompleteAsync(IMinigameView minigameView, CancellationToken token)
        {
            return new Flow(token, "Close album")
                .WithVoid(minigameView.HideBackButton)
                .WithVoid(() => minigameView.Album.BlockScrolling())
                .WithTask(() => minigameView.Album.ScrollToBottomAsync())
                .WithVoid(() => minigameView.Album.HideStagesContent(true))
                .WithTasks(()=> new []
                    {
                        minigameView.Album.StartAlbumClosingTransitionAsync(token),
                        minigameView.CloseAlbumAsync(token)
                    }
                )
                .WithTask(() => minigameView.FinishAlbumClosingTransitionAsync(token))
                .Run();
        }

        /// <summary>
        /// Opens the album like OpenAlbumAsync but also hides the dashboard and balance, then plays
        /// the completion animation with the three config durations. It ends with the back button
        /// shown and scrolling unblocked, while navigation and stage indicators stay blocked. It
        /// does not scroll to a stage or wait for the close button.
        /// </summary>
        public Task CompleteAlbumAsync(IMinigameView minigameView, CancellationToken token)
        {
            return new Flow(token, "Complete album")
                .WithVoid(minigameView.BlockNavigation)
                .WithVoid(minigameView.BlockStageIndicators)
                .WithVoid(minigameView.HidePackScreenButtons)
                .WithTask(() => minigameView.HidePacksAsync(token))
                .WithVoid(minigameView.HideDashboard)
                .WithVoid(minigameView.Balance.Hide)
                .WithTask(() => minigameView.StartAlbumOpeningTransitionAsync(token)) 
                .WithVoid(minigameView.Album.ShowStagesContent)
                .WithTasks(()=> new []
                    {
                        minigameView.Album.FinishAlbumOpeningTransitionAsync(token),
                        minigameView.OpenAlbumAsync(token)
                    })
                .WithTask(() => minigameView.Album.StartCompleteAnimationAsync(_context.Config.DelayBeforeAlbumScrollingMs, 
                    _context.Config.CompleteAlbumScrollDurationMs, 
                    _context.Config.CompleteAlbumAnimationDurationMs, token))
                .WithVoid(minigameView.ShowBackButton)
                .WithVoid(() => minigameView.Album.UnblockScrolling())
                .Run();
        }
    }
}
