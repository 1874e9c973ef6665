/*
 * Creates wedge views for a wheel from a WedgeModel. CreateWedge takes the prefab path from
 * IWheelsPathResolver and then splits on wedge type. Black and White wedges go to the blackwhite
 * builders, which also color the background by wedge type; every other type goes to the simple
 * builders. Inside each branch the wheel type picks the view interface and what is shown: the
 * regular reward's amount and icon, a daily credits amount with the daily credits icon, or a
 * number of days. Golden and final milestone outer wedges also alternate dark and light
 * backgrounds by the wedge's order number.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Wedges;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Wedges;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal class WedgesViewFactory : IWedgesViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IWheelsPathResolver _wheelsPathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;

        public WedgesViewFactory(IUiFactory uiFactory, IWheelsPathResolver wheelsPathResolver, IRewardViewFactory rewardViewFactory)
        {
            _uiFactory = uiFactory;
            _wheelsPathResolver = wheelsPathResolver;
            _rewardViewFactory = rewardViewFactory;
        }

        /// <summary>
        /// Example: an Outer wheel with a White wedge gets the top wedge path and an
        /// IRegularBlackwhiteOuterWedgeView, while the same wheel with any other wedge type gets an
        /// IRegularOuterWedgeView.
        /// </summary>
        public IWedgeView CreateWedge(WheelType wheelType, WedgeModel model)
        {
            var wedgePath = _wheelsPathResolver.GetWedgePath(wheelType, model.Type);
            if (model.Type is WedgeType.Black or WedgeType.White)
            {
                return CreateBlackwhiteWedge(wedgePath, wheelType, model);
            }

            return CreateSimpleWedge(wedgePath, wheelType, model);
        }

        private IWedgeView CreateBlackwhiteWedge(string path, WheelType wheelType, WedgeModel model)
        {
            // Inner, Outer and Paid read RegularReward.Amount, so they need a non-null
            // RegularReward; BonusInner passes no reward, which makes the icon a daily credits
            // one.
            var promisedReward = model.PromisedReward;
            switch (wheelType)
            {
                case WheelType.Inner:
                    return CreateBlackwhiteWedgeWithRewardIcon<IRegularBlackwhiteInnerWedgeView>(path,
                        promisedReward.RegularReward.Amount.ToString(), model.Type, promisedReward.RegularReward);

                case WheelType.Outer:
                    return CreateBlackwhiteWedgeWithRewardIcon<IRegularBlackwhiteOuterWedgeView>(path,
                        promisedReward.RegularReward.Amount.ToString(), model.Type, promisedReward.RegularReward);

                case WheelType.BonusInner:
                    return CreateBlackwhiteWedgeWithRewardIcon<Modules.FinalMilestoneWheel.Views.Wedges.IFinalMilestoneBlackwhiteInnerWedgeView>(path,
                        promisedReward.DailyCreditsAmount.ToString(), model.Type);

                case WheelType.Paid:
                    return CreateBlackwhiteWedgeWithRewardIcon<Modules.GoldenWheel.Views.Wedges.IGoldenBlackwhiteWedgeView>(path,
                        promisedReward.RegularReward.Amount.ToString(), model.Type, promisedReward.RegularReward);

                // Any wheel type not listed, such as BonusOuter, falls here and shows days rather
                // than an amount, with no reward icon.
                default:
                    return CreateFinalMilestoneBlackwhiteOuterWedge(path, model.Type, promisedReward.DailyCreditsDurationDays);
            }
        }

        private IWedgeView CreateSimpleWedge(string path, WheelType wheelType, WedgeModel model)
        {
            var promisedReward = model.PromisedReward;
            switch (wheelType)
            {
                case WheelType.Inner:
                    return CreateWedgeWithRewardIcon<IRegularInnerWedgeView>(path, promisedReward.RegularReward.Amount.ToString(),
                        promisedReward.RegularReward);

                case WheelType.Outer:
                    return CreateWedgeWithRewardIcon<IRegularOuterWedgeView>(path, promisedReward.RegularReward.Amount.ToString(),
                        promisedReward.RegularReward);

                case WheelType.BonusInner:
                    return CreateWedgeWithRewardIcon<Modules.FinalMilestoneWheel.Views.Wedges.IFinalMilestoneInnerWedgeView>(path,
                        promisedReward.DailyCreditsAmount.ToString());

                case WheelType.Paid:
                    return CreateGoldenWedge(path, promisedReward.RegularReward, model.OrderNumber);

                // Every unlisted wheel type lands here, so a new WheelType gets a final milestone
                // outer wedge unless a case is added.
                default:
                    return CreateFinalMilestoneOuterWedge(path, promisedReward.DailyCreditsDurationDays, model.OrderNumber);
            }
        }

        /// <summary>
        /// Golden wedges differ from the Inner and Outer ones only in also getting a background
        /// shade from their order number.
        /// </summary>
        private IWedgeView CreateGoldenWedge(string path, RewardModel reward, int orderNumber)
        {
            var wedge = CreateWedgeWithRewardIcon<Modules.GoldenWheel.Views.Wedges.IGoldenWedgeView>(path, reward.Amount.ToString(), reward);

            SetWedgeBackground(wedge, orderNumber);

            return wedge;

        }

        private TWedgeView CreateWedgeWithRewardIcon<TWedgeView>(string path, string rewardAmount, RewardModel reward = null)
            where TWedgeView : IWedgeWithRewardIconView
        {
            var wedge = _uiFactory.Create<TWedgeView>(path);
            // A null reward means the caller shows daily credits, so the icon is built from
            // RewardType.DailyCredits instead of from a reward model.
            var rewardView = reward != null
                ? _rewardViewFactory.Create(reward)
                : _rewardViewFactory.Create(RewardType.DailyCredits);

            wedge.SetRewardWithIcon(rewardView, rewardAmount);

            return wedge;
        }

        private IWedgeView CreateBlackwhiteWedgeWithRewardIcon<TWedgeView>(
            string path,
            string rewardAmount,
            WedgeType wedgeType,
            RewardModel reward = null)
            where TWedgeView : IWedgeWithRewardIconView, IBlackwhiteWedgeView
        {
            // The icon is set before ConfigureBackgroundColor; the explicit cast to IWedgeView is
            // checked at run time and throws InvalidCastException if the view type does not
            // implement it.
            var wedge = CreateWedgeWithRewardIcon<TWedgeView>(path, rewardAmount, reward);
            wedge.ConfigureBackgroundColor(wedgeType);
            return (IWedgeView)wedge;
        }

        private IWedgeView CreateFinalMilestoneOuterWedge(string path, int daysAmount, int orderNumber)
        {
            var wedge = _uiFactory.Create<Modules.FinalMilestoneWheel.Views.Wedges.IFinalMilestoneOuterWedgeView>(path);
            SetWedgeBackground(wedge, orderNumber);
            wedge.SetDaysAmount(daysAmount);

            return wedge;
        }

        /// <summary>
        /// Even order numbers get the dark background and odd ones the light; for example 0 and 4
        /// give dark and 3 gives light, and since -1 % 2 is -1, a negative odd number also gives
        /// light.
        /// </summary>
        private static void SetWedgeBackground(IWedgeWithCustomBackground wedge, int orderNumber)
        {
            if (orderNumber % 2 == 0)
            {
                wedge.SetDarkBackground();
            }
            else
            {
                wedge.SetLightBackground();
            }
        }

        private IWedgeView CreateFinalMilestoneBlackwhiteOuterWedge(string path, WedgeType wedgeType, int daysAmount)
        {
            // Unlike CreateFinalMilestoneOuterWedge, no background shade is set from an order
            // number; the color comes from the wedge type.
            var wedge = _uiFactory.Create<Modules.FinalMilestoneWheel.Views.Wedges.IFinalMilestoneBlackwhiteOuterWedgeView>(path);
            wedge.SetDaysAmount(daysAmount);
            wedge.ConfigureBackgroundColor(wedgeType);
            return wedge;
        }
    }
}
