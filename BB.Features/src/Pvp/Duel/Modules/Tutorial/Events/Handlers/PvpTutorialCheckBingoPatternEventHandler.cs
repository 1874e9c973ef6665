/*
 * When a "CheckBingoPattern" tutorial event arrives, asks the pattern validator whether the user's
 * card, under the tutorial config, holds a valid pattern. If it does not, the handler finishes at
 * once and changes nothing. If it does, it unlocks the bingo button and pauses the playback timer.
 * It then runs one flow in order: block the user card, wait the configured delay, show the bingo
 * alert, show the hand tooltip, wait for the button click, and hide the tooltip. The returned task
 * completes only after the click, so the tutorial waits on the user here.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class
        PvpTutorialCheckBingoPatternEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpDuelViewHolder<IPvpBingoButtonView> _bingoButtonViewHolder;
        private readonly IPvpDuelViewHolder<IPvpUserCardView> _userCardViewHolder;
        private readonly IPvpTutorialBingoPatternValidator _bingoPatternValidator;

        public PvpTutorialCheckBingoPatternEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder,
            IPvpDuelViewHolder<IPvpUserCardView> userCardViewHolder,
            IPvpTutorialBingoPatternValidator bingoPatternValidator,
            IPvpTutorialInfoProvider infoProvider, IPvpPlaybackTimer playbackTimer) : base(
            userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _bingoButtonViewHolder = bingoButtonViewHolder;
            _userCardViewHolder = userCardViewHolder;
            _bingoPatternValidator = bingoPatternValidator;
        }
        
        protected override string EventName => "CheckBingoPattern";
        
        protected override Task HandleInternalAsync(CancellationToken token)
        {
            // The model's config and the card built by PvpTutorialModel.Start are checked
            // together; UserCard is only set once Start has run.
            var isValidCard = _bingoPatternValidator.IsPatternValid(TutorialModel.Config, TutorialModel.UserCard);
            if (isValidCard)
            {
                // Undoes the ForceBlockEvents(true) applied when the tutorial started; the
                // ordinary unblock follows it.
                _bingoButtonViewHolder.View.ForceBlockEvents(false);
                _bingoButtonViewHolder.View.UnblockEvents();
                // Nothing in this handler resumes the timer, so it stays paused after the flow
                // ends.
                PlaybackTimer.Pause();
                var buttonView = _bingoButtonViewHolder.View;
                // The click task is built before the flow starts, and a later flow step only
                // awaits it. The add and remove lambdas attach and detach the handler on the
                // captured button view, and the token is passed so cancellation can end the wait.
                var clickTask = TaskUtils.FromEventSafe(handler => buttonView.Clicked += handler,
                    handler => buttonView.Clicked -= handler, token);
                // Steps run in the order added and share the same token. Both the delay and the
                // tooltip receive that token, so cancellation can stop the chain partway through.
                return new global::Core.Utils.Flow(token, nameof(PvpTutorialCheckBingoPatternEventHandler))
                    .WithVoid(() => _userCardViewHolder.View.BlockEvents())
                    .WithTask(() => Task.Delay(TutorialModel.Config.DelayBeforeAnimationMs, token))
                    .WithVoid(() => buttonView.ShowBingoAlert())
                    .WithTask(() => TutorialView.ShowTooltipAsync("hand_on_bingobtn", token))
                    .WithTask(() => clickTask)
                    .WithVoid(() => TutorialView.HideTooltip("hand_on_bingobtn"))
                    .Run();
            }

            // With an invalid pattern the button keeps its forced block and the playback timer
            // keeps running.
            return Task.CompletedTask;
        }
    }
}
