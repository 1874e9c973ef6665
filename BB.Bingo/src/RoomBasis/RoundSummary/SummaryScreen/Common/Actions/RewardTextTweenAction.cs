/*
 * Counts a reward's number label up from the value it shows now to that value plus the new amount.
 * The count runs linearly, with a duration derived from the amount. The start value comes from the
 * round summary view info, and the text node comes from the view component matched to the reward
 * type.
 */
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.RoundResults;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    internal class RewardTextTweenAction : RoundSummaryViewAction
    {
        private readonly AnimateTextLabelLongValueAction _animateTextAction;
        public RewardTextTweenAction ( RewardType type, long amount, RoundSummaryViewInfo viewInfo, IRoundSummaryView view, string template = null) : base(view)
        {
            // The view info lookup is given -1 as its second argument, alongside the reward type.
            var beginValue = viewInfo.GetValueByRewardType(type, -1);
            var component = view.GetComponent(type);
            var text = component.RewardTextNode;
            // Worked example: a begin value of 500 and an amount of 200 make the label tween from
            // 500 to 700. The duration depends only on the 200, not on the 500.
            var resValue = beginValue + amount;
            var duration = RoundResultComponentsUtils.CalculateActionDuration(amount);
            _animateTextAction = new AnimateTextLabelLongValueAction(
                text,
                beginValue,
                resValue,
                duration,
                MathHelper.LinearLongInterpolationDelegate,
                template);
        }

        public override void Begin()
        {
            base.Begin();
            _animateTextAction.Begin();
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            // The label tween's step result decides when this action finishes.
            return _animateTextAction.Step(lastupdatetime);


        }
    }
}
