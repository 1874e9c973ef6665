/*
 * Builds the actions that carry Gacha rewards into the round-summary screen. GetBigRewardFlyAction
 * handles only coins, credits and credits-hand. It moves the reward view for 150 ms in a straight
 * line to the matching summary component, removes the view, and then updates the displayed and
 * stored currency values. GetRewardFlyActionAsync first awaits the summary view's start
 * placeholder state. It then creates an animation factory from that view's announce placeholder
 * and the given amount view, and returns that factory's accrued fly animation.
 */
using BB.Assets;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.Gacha.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using static Monosyne.Utils.Tweeners.Linear;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary
{
    internal class GachaRoundSummaryAnimator : IGachaRoundSummaryAnimator
    {
        private const int BigWinRewardMovingTimeMs = 150;
        /// <summary>
        /// Called on each GetRewardFlyActionAsync call to produce a factory bound to a specific
        /// announce placeholder and amount view.
        /// </summary>
        private readonly Func<AbstractNode, IGachaRewardAmountView, IGachaRoundSummaryAnimationFactory> _roundSummaryAnimationFactoryGenerator;

        public GachaRoundSummaryAnimator(Func<AbstractNode, IGachaRewardAmountView, IGachaRoundSummaryAnimationFactory> roundSummaryAnimationFactoryGenerator)
        {
            _roundSummaryAnimationFactoryGenerator = roundSummaryAnimationFactoryGenerator;
        }

        public AbstractAction GetBigRewardFlyAction(RewardModel reward, IContentView rewardView, AbstractNode from,
             IRoundSummaryView roundSummaryView, RoundSummaryContext context)
        {
            IRewardRoundResultViewComponent component;
            // Only the three currency types animate; any other type gets EmptyAction, so it
            // neither moves nor changes a counter.
            switch (reward.Type)
            {
                case RewardType.Coins:
                case RewardType.Credits:
                case RewardType.CreditsHand:
                    component = roundSummaryView.GetComponent(reward.Type);
                    return new Sequence(
                        GetFlyingAction(rewardView, from, component),
                        new FuncAction(() => rewardView.RemoveFromParent(), true),
                        CreateIncreaseCurrencyAnimation(reward, roundSummaryView, context));
                default:
                    return EmptyAction.Instance;
            }
        }

        public async Task<AbstractAction> GetRewardFlyActionAsync(IGachaRewardSummaryView gachaRewardSummaryView, RewardModel reward,
             IRoundSummaryView view, RoundSummaryContext context, IGachaRewardAmountView rewardAmountView,
            CancellationToken cancellationToken)
        {
            // Awaited first because the placeholder returned by GetAnouncePlaceholder is only read
            // after its start state has been set.
            await gachaRewardSummaryView.SetStartPlaceholderStateAsync(reward, cancellationToken);

            return _roundSummaryAnimationFactoryGenerator(gachaRewardSummaryView.GetAnouncePlaceholder(), rewardAmountView).CreateAccuredFlyRewardAnimation(reward, view, context, true);
        }

        private static InterpolateIntervalAction<Vector2D> GetFlyingAction(IContentView rewardView, AbstractNode from,
            IRewardRoundResultViewComponent rewardComponentView)
        {
            // The target is converted from world space to the reward view's parent space, while
            // the start position of from is used unchanged.
            var rewardPos = rewardView.Content.Parent.CalculateWorldToLocal(rewardComponentView.RewardPosition);
            var action = new MoveFromToPositionAction(rewardView.Content, from.TransformModel.Position, rewardPos)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(LinearOnUnitIntervalDelegate)
                .WithDuration(BigWinRewardMovingTimeMs);
            return action;
        }

        /// <summary>
        /// Both steps run immediately: the first starts the text tween on the frame pulse without
        /// waiting for it, and the second raises the stored value at once, so the value update does
        /// not wait for the counting animation.
        /// </summary>
        private static AbstractAction CreateIncreaseCurrencyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
        {
            var pulse = view.Content.GetFramePulse();

            var increaseCurrencyAction = new Sequence(
                new FuncAction(() =>
                {
                    var increaseAction = new RewardTextTweenAction(reward.Type, reward.Amount, context.SummaryViewInfo, view);
                    increaseAction.StartAction(pulse);
                }, true),
                new FuncAction(() =>
                {
                    context.SummaryViewInfo.IncreaseValueForReward(reward);
                }
                , true));
            return increaseCurrencyAction;
        }
    }
}
