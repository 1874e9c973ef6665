/*
 * When a "CompletePowerupUsage" tutorial event arrives, re-enables play after a tutorial powerup
 * step. If the powerup the model marked as next is the one that turns the fade off, the tutorial
 * fade animates back in first. After that the handler unblocks the bingo button and the user card
 * and resumes the playback timer. A cancellation during the fade returns early, so input stays
 * blocked and the timer stays paused.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class
        PvpTutorialCompletePowerupUsageEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpDuelViewHolder<IPvpBingoButtonView> _bingoButtonViewHolder;
        private readonly IPvpDuelViewHolder<IPvpUserCardView> _cardViewHolder;

        public PvpTutorialCompletePowerupUsageEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder,
            IPvpDuelViewHolder<IPvpUserCardView> cardViewHolder,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder, IPvpTutorialInfoProvider infoProvider,
            IPvpPlaybackTimer playbackTimer) : base(
            userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _bingoButtonViewHolder = bingoButtonViewHolder;
            _cardViewHolder = cardViewHolder;
        }

        protected override string EventName => "CompletePowerupUsage";

        protected override async Task HandleInternalAsync(CancellationToken token)
        {
            // DisableFadeDuringPowerup is true only for FogOfWar. For every other powerup type the
            // handler skips the fade and unblocks at once.
            if (TutorialModel.DisableFadeDuringPowerup(TutorialModel.NextPowerupToUse))
            {
                // Animates from 0 to FadeValue over FadeInDurationMs; the defaults are 0.7 over
                // 100 ms.
                await TutorialView.FadeComponent.AnimateAsync(0, TutorialModel.Config.FadeValue, TutorialModel.Config.FadeInDurationMs, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            _bingoButtonViewHolder.View.UnblockEvents();
            _cardViewHolder.View.UnblockEvents();
            PlaybackTimer.Resume();
        }
    }
}
