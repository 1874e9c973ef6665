/*
 * Flies a reward view towards a round result component and switches the flying view to its win
 * state partway through the flight. At the end it turns off the target component's blink and plays
 * the fly-in sound.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.RoundResults.View.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class WinBlinkFlyAction : RewardFlyActionBase
    {
        private const float FlyToBlinkDelayMs = 350f;

        private readonly IRewardRoundResultViewComponent _componentView;
        private readonly IFlyRewardView _rewardView;

        private bool _isBlinkStarted;

        public WinBlinkFlyAction(
            IFlyRewardView rewardView,
            IRewardRoundResultViewComponent toComponentView,
            IRoundSummaryView view,
            IBingoRoomSoundsPlayer soundPlayer,
            params MovementParams[] movementParams)
            : base(view, soundPlayer, movementParams)
        {
            _componentView = toComponentView;
            _rewardView = rewardView;
            FlyObject = _rewardView.Content;
        }

        protected override ContainerNode FlyObject { get; }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // Fires once: the flag stops SetWinState from being called again on every later update
            // after the 350 delay has passed. Movement and completion still come from the base
            // Update.
            if (elapsedtime > FlyToBlinkDelayMs && !_isBlinkStarted)
            {
                _rewardView.SetWinState();
                _isBlinkStarted = true;
            }

            return base.Update(elapsedtime, lastupdatetime);
        }

        protected override void FinishAnimation()
        {
            // Base finishing runs first, then the blink is turned off and the sound is played.
            base.FinishAnimation();
            _componentView.ShowBlink(false);
            SoundPlayer.PlaySound("mc_sfxRoundSummary_GeneralFlyIn", false, true, false);
        }
    }
}
