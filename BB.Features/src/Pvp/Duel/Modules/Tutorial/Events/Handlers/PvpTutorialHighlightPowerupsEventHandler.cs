/*
 * When a "HighlightPowerups" tutorial event arrives, speeds up powerup bar filling for both
 * players to the tutorial's updated per-part time. Then, while the playback timer is paused
 * modally, it highlights the powerups, card animations and steps, and awaits the progress bar
 * tooltip. Disposing the pause scope ends the pause, whether the tooltip completes or throws.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class
        PvpTutorialHighlightPowerupsEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;

        public PvpTutorialHighlightPowerupsEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpPowerupsInfoProvider powerupsInfoProvider,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder, IPvpTutorialInfoProvider infoProvider,
            IPvpPlaybackTimer playbackTimer) : base(
            userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _powerupsInfoProvider = powerupsInfoProvider;
        }

        protected override string EventName => "HighlightPowerups";

        protected override async Task HandleInternalAsync(CancellationToken token)
        {
            var updatedFillTime = TutorialModel.Config.UpdatedTimeToFillOnePowerupBarPartMs;
            // With the default config, one bar part now fills in 1500 ms instead of 7500 ms, five
            // times faster. The user and opponent bars get the same value.
            _powerupsInfoProvider.Powerups.User.Bar.UpdateFillTime(updatedFillTime);
            _powerupsInfoProvider.Powerups.Opponent.Bar.UpdateFillTime(updatedFillTime);
            using (PlaybackTimer.PauseModal())
            {
                TutorialView.HighlightPowerups();
                TutorialView.HighlightCardAnimations();
                TutorialView.HighlightSteps();
                await TutorialView.ShowTooltipAsync("progress_bar_tooltip", token);
            }
        }
    }
}
