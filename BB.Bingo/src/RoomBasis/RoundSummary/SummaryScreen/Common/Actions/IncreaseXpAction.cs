/*
 * Animates the level-progress component from the XP progress info, playing a tick-up sound on
 * every step. The progress animation is created in the constructor against the view's
 * level-progress component, then driven from this action's Update.
 */
using BB.Bingo.Room.Common.Sounds;
using BB.Features.RoundResults.Actions;
using BB.Features.RoundResults.Model;
using BB.Features.RoundResults.View.Components;
using BB.Features.User.Inventory.Levels;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class IncreaseXpAction : RoundSummaryViewAction
    {
        private readonly IBingoRoomSoundsPlayer _soundPlayer;

        private readonly IncreaseLevelProgressAction _animation;
        public IncreaseXpAction(XpProgressInfo xpProgressInfo, IRoundResultViewInfo viewInfo, IRoundSummaryView view , ILevelInfoRepository levelInfoRepository, IBingoRoomSoundsPlayer soundPlayer) : base(view)
        {
            _soundPlayer = soundPlayer;
            var allComponent = view.GetComponent<ILevelProgressRoundResultViewComponent>();
            _animation = new IncreaseLevelProgressAction(xpProgressInfo, viewInfo, allComponent, levelInfoRepository);
        }

        public override void Begin()
        {
            // In this action the inner animation starts before base.Begin, the reverse of the
            // order the other summary actions use.
            _animation.Begin();
            base.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {


            var res = _animation.Step(lastupdatetime);
            // The sound plays on every step that is not the last one, so it repeats for as long as
            // the progress keeps counting.
            if (!res)
            {
                _soundPlayer.PlaySound("mc_sfxSummaryTickUp", false, false, false);
            }
            return res;
        }
    }
}
