/*
 * When a "TutorialStarted" tutorial event arrives, runs the opening step of the tutorial while the
 * playback timer is paused modally. It force-blocks the bingo button and highlights the user card,
 * ball panel, card animations and steps. It then fades the tutorial overlay in and awaits the user
 * card tooltip. The forced button block outlives this handler until the CheckBingoPattern handler
 * clears it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.EventBus.Handlers;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class
        PvpTutorialStartedEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpDuelViewHolder<IPvpBingoButtonView> _bingoButtonViewHolder;

        public PvpTutorialStartedEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder,
            IPvpTutorialInfoProvider infoProvider, IPvpPlaybackTimer playbackTimer) : base(
            userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _bingoButtonViewHolder = bingoButtonViewHolder;
        }

        protected override string EventName => "TutorialStarted";
        
        protected override async Task HandleInternalAsync(CancellationToken token)
        {
            using (PlaybackTimer.PauseModal())
            {
                // The forced block is not lifted when the using scope ends; it stays until
                // ForceBlockEvents(false) is called.
                _bingoButtonViewHolder.View.ForceBlockEvents(true);
                TutorialView.HighlightUserCard();
                TutorialView.HighlightBallPanel();
                TutorialView.HighlightCardAnimations();
                TutorialView.HighlightSteps();
                // Fades from 0 to FadeValue over FadeInDurationMs, by default to 0.7 over 100 ms,
                // before the tooltip appears.
                await TutorialView.FadeComponent.AnimateAsync(0, TutorialModel.Config.FadeValue, TutorialModel.Config.FadeInDurationMs, token);
                // On cancellation the tooltip is skipped, and leaving the using block still ends
                // the timer pause.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                await TutorialView.ShowTooltipAsync("user_card_tooltip", token);
            }
        }
    }
}
