/*
 * Handles the "WaitForPowerupUse" tutorial step, which guides the user to use the tutorial's next
 * powerup. It pauses the playback timer and resolves that powerup's bar index, model and icon. It
 * then blocks the card, bingo button and powerups, shows a tooltip and a hand for that index, and
 * unblocks only the powerups until the icon is clicked. Afterwards it re-blocks the powerups,
 * prices the powerup at int.MaxValue, hides the hand and fades the tutorial overlay out.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class PvpTutorialWaitForPowerupUseEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpDuelViewHolder<IPvpBingoButtonView> _bingoButtonViewHolder;
        private readonly IPvpDuelViewHolder<IPvpUserCardView> _cardViewHolder;
        private readonly IPvpPowerupsInfoProvider _powerupsInfoProvider;
        private readonly IPvpPowerupsComponent _userPowerupsComponent;

        public PvpTutorialWaitForPowerupUseEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder, IPvpDuelViewHolder<IPvpUserCardView> cardViewHolder,
            IPvpPowerupsInfoProvider powerupsInfoProvider, IPvpPowerupsComponent userPowerupsComponent,
            IPvpTutorialInfoProvider infoProvider, IPvpPlaybackTimer playbackTimer)
            : base(userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _bingoButtonViewHolder = bingoButtonViewHolder;
            _cardViewHolder = cardViewHolder;
            _powerupsInfoProvider = powerupsInfoProvider;
            _userPowerupsComponent = userPowerupsComponent;
        }

        protected override string EventName => "WaitForPowerupUse";

        protected override async Task HandleInternalAsync(CancellationToken token)
        {
            // Pause is called without a matching resume in this handler.
            PlaybackTimer.Pause();
            
            // The index builds the tooltip keys; for example, index 2 gives "step_pu_2_tooltip"
            // and "step_pu_2_hand".
            _powerupsInfoProvider.Powerups.User.TryGetIndex(TutorialModel.NextPowerupToUse, out var powerupIndex);
            _powerupsInfoProvider.Powerups.User.TryGetPowerup(powerupIndex, out var powerup);
            // The cast exposes the icon's Clicked event and throws if the component returns
            // another icon type.
            var iconView = (PvpUserPowerupIconView)_userPowerupsComponent.GetPowerupIcon(powerupIndex);

            // The click task is created before the flow runs and is only awaited after the
            // powerups are unblocked.
            var clickTask = TaskUtils.OperationResultFromEvent<int>(
                           a => { iconView.Clicked += a; },
                           a => { iconView.Clicked -= a; }, token);
            
            // Order matters here. Among the card, bingo button and powerups, only the powerups
            // accept input while the click is awaited, and they are blocked again right after the
            // click. The final fade animates from the configured fade value to 0 and is passed
            // DisableFadeDuringPowerup's result for the next powerup.
            await new global::Core.Utils.Flow(token, nameof(PvpTutorialWaitForPowerupUseEventHandler))
                 .WithVoid(() => _cardViewHolder.View.BlockEvents())
                 .WithVoid(() => _bingoButtonViewHolder.View.BlockEvents())
                 .WithVoid(() => _userPowerupsComponent.BlockEvents())
                 .WithTask(() => TutorialView.ShowTooltipAsync($"step_pu_{powerupIndex}_tooltip", token))
                 .WithTask(() => TutorialView.ShowTooltipAsync($"step_pu_{powerupIndex}_hand", token))
                 .WithVoid(() => _userPowerupsComponent.UnblockEvents())
                 .WithTask(() => clickTask)
                 .WithVoid(() => _userPowerupsComponent.BlockEvents())
                 .WithVoid(() => powerup.ChangePrice(int.MaxValue))
                 .WithVoid(() => TutorialView.HideTooltip($"step_pu_{powerupIndex}_hand"))
                 .WithTask(() => TutorialView.FadeComponent.AnimateAsync(
                                 TutorialModel.Config.FadeValue,
                                 0f,
                                 TutorialModel.Config.FadeOutDurationMs, token),
                             TutorialModel.DisableFadeDuringPowerup(TutorialModel.NextPowerupToUse))
                 .Run();
        }
    }
}
