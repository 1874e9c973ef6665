/*
 * Decides, for one collected item on the round summary, whether it flies into the wheel progress
 * meter, and builds that animation. It reads the city's progress model from the facade and claims
 * the first unprocessed reward matching the item id, taken in weight order. Claiming marks the
 * reward processed, so a repeat call for the same item id takes the next match. Only rewards that
 * fill the meter get an animation; every other path returns the shared None instance.
 */
using System;
using System.Linq;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.WheelOfOffers.Common;
using BB.Bingo.RoomModules.WheelOfOffers.Common.Models;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.WheelOfOffers.Models;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Utils;
using AnimateProgressBarValueAction = BB.MonosyneExt.Actions.AnimateProgressBarValueAction;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary
{
    public class WheelOfOffersProgressAnimator : IWheelOfOffersProgressAnimator
    {
        [NotNull] private readonly WheelOfOffersProgressFacade _progressFacade;

        public WheelOfOffersProgressAnimator(
            WheelOfOffersProgressFacade progressFacade)
        {
            _progressFacade = progressFacade;
        }

        public AnimationInfo GetProgressForItem(
            int itemId,
            int cityId,
            IRoundSummaryView view,
            Vector2D fromPoint)
        {
            WheelOfOffersProgressInfo progressInfo = _progressFacade.GetProgressModel(cityId);
            if(!progressInfo.IsAvailable)
            {
                return AnimationInfo.None;
            }

            // OrderBy runs before the filter, so among matching unprocessed rewards the one with
            // the lowest Weight is claimed first. For example, weights 30 and 10 for the same item
            // id give the 10 one.
            WheelProgressRewardModel reward = progressInfo.Data.CollectionItems
                .OrderBy(x => x.Reward.Options.Weight)
                .Where(p => (!p.Processed && p.Reward.ItemId == itemId))
                .FirstOrDefault();

            if(reward == null)
            {
                return AnimationInfo.None;
            }

            // The reward is marked processed even when it does not fill the meter, so it is never
            // claimed again.
            reward.Processed = true;
            if(reward.FillsMeter)
            {
                AbstractAction flyToProgressAction = CreateWheelProgressAction(reward.Reward, view);
                MovementParams movementParams = view.GetWooProgressCollectionFlyParams(fromPoint);

                return new AnimationInfo
                {
                    IsAvailable = true,
                    FlyToProgressAction = flyToProgressAction,
                    MoveToProgressParams = movementParams,
                };
            }

            return AnimationInfo.None;
        }

        private static AbstractAction CreateWheelProgressAction(RewardModel model, IRoundSummaryView view)
        {
            var component = view.WheelProgressComponent;
            var info = component.GetProgress();

            // The target is clamped to the bar's maximum. For example, value 90 plus weight 20
            // with max 100 animates to 100, not 110.
            float progressTargetValue = Math.Min(info.Numeric.Max, info.Numeric.Value + model.Options.Weight);

            // The blink and the bar fill run in parallel. The fill starts from the bar's current
            // value and ends at the clamped target.
            return new Parallel(
                    new FuncIntervalAction(
                        action: () => { view.WheelProgressComponent.Blink(); },
                        isInterruptible: false
                    ),
                    new AnimateProgressBarValueAction(
                        barNode: info,
                        destValue: progressTargetValue,
                        duration: 800f,
                        interpolationFunc: MathHelper.LinearFloatInterpolationDelegate,
                        delay: 1f));
        }

        /// <summary>
        /// Result handed back to the round summary. IsAvailable false means no fly-to-meter
        /// animation, and the other fields are then unset.
        /// </summary>
        public class AnimationInfo
        {
            internal static readonly AnimationInfo None = new AnimationInfo
            {
                IsAvailable = false,
            };

            internal bool IsAvailable;

            internal MovementParams MoveToProgressParams;
            internal AbstractAction FlyToProgressAction;
        }
    }
}
