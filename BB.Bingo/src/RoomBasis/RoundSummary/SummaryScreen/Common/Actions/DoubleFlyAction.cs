/*
 * Flies a reward view's content node to a round-result component and then holds the action open
 * for a fixed extra interval. At the end of the flight the target component blinks and a fly-in
 * sound plays. The reward view is switched to its win state when the action begins.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.Room.Common.Sounds;
using BB.Features.RoundResults.View.Components;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class DoubleFlyAction : RewardFlyActionBase
    {
        private readonly IFlyRewardView _rewardView;
        private readonly IRewardRoundResultViewComponent _componentView;
        private readonly AbstractAction _completeFadingAction;
        public DoubleFlyAction(IFlyRewardView rewardView, IRewardRoundResultViewComponent toComponentView, IRoundSummaryView view, IBingoRoomSoundsPlayer soundPlayer,  params MovementParams[] movementParams) : base(view, soundPlayer, movementParams)
        {
            _rewardView = rewardView;
            FlyObject = _rewardView.Content;
            _componentView = toComponentView;
            // This empty interval of 1000 time units only adds waiting time. It changes nothing on
            // screen.
            _completeFadingAction = new EmptyIntervalAction(1000f);
        }

        protected override ContainerNode FlyObject { get; }

        public override void Begin()
        {
            base.Begin();
            _completeFadingAction.Begin();
            _rewardView.SetWinState();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var animationFinished = base.Update(elapsedtime, lastupdatetime);
            // Because of the short-circuit, the wait interval is stepped only after the movement
            // reports done. Until then it does not advance, so it acts as a pause that follows the
            // fly.
            return animationFinished && _completeFadingAction.Step(lastupdatetime);
        }

        protected override void FinishAnimation()
        {
            // base.FinishAnimation first detaches the flown node and resets its angle and scale.
            // The blink and the sound then mark the reward landing on its component.
            base.FinishAnimation();
            _componentView.ShowBlink(true);
            SoundPlayer.PlaySound("mc_sfxRoundSummary_GeneralFlyIn", false, true, false);
        }
    }
}
