/*
 * Runs the summary banner shown after a final milestone wheel spin. On initialization it builds
 * the banner from the won wedges, registers the banner's show animation and creates one credits
 * fly item view per configured count. On start it lifts the banner to the top of the view context,
 * plays the show animation and only then listens for the collect button. A click collects and
 * hides through the base class, whose reward hook claims the reward, flies the credits toward the
 * daily credits widget and raises the collected event before the controller completes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Controllers
{
    #region Internal
    
    internal class FinalMilestoneSummaryBannerController : SummaryBannerControllerBase<IFinalMilestoneSummaryBannerView>
    {
        #region Private Fields

        private readonly IFinalMilestoneWheelAnimator _finalMilestoneWheelAnimator;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly BlitzyFortuneEventAggregator _blitzyFortuneEventAggregator;
        
        /// <summary>
        /// Target node the credits fly toward; it is passed through unchanged from the wheel
        /// controller's parameters.
        /// </summary>
        private readonly AbstractNode _dailyCreditsWidgetPlaceholder;
        /// <summary>
        /// Filled once in OnInitialize with FlyItemsCount views and disposed in OnDispose, so the
        /// same views are reused by every fly animation.
        /// </summary>
        private readonly List<IFlyItemView> _dailyCreditsFlyItemsViews = new List<IFlyItemView>();
        private readonly IWheelsViewFactory _wheelsViewFactory;
        private readonly IFlyItemsViewFactory _flyItemsViewFactory;
        /// <summary>
        /// Set in OnInitialize and read later by ShowRewardsAnimationAsync, so OnInitialize must
        /// run first.
        /// </summary>
        private FlyItemsConfig _flyItemsConfig;

        #endregion

        #region Constructor

        public FinalMilestoneSummaryBannerController(FinalMilestoneSummaryBannerControllerParameters parameters, IWheelsViewFactory wheelsViewFactory, IBlitzyFortuneCommunicationService communicationService, IRewardsManager rewardsManager, IFinalMilestoneWheelAnimator finalMilestoneWheelAnimator, IFlyItemsViewFactory flyItemsViewFactory, IBlitzyFortuneAnimator blitzyFortuneAnimator, BlitzyFortuneEventAggregator blitzyFortuneEventAggregator) : base(parameters, communicationService, rewardsManager)
        {
            _finalMilestoneWheelAnimator = finalMilestoneWheelAnimator;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _blitzyFortuneEventAggregator = blitzyFortuneEventAggregator;

            _dailyCreditsWidgetPlaceholder = parameters.DailyCreditsWidgetPlaceholder;
            _wheelsViewFactory = wheelsViewFactory;
            _flyItemsViewFactory = flyItemsViewFactory;
        }

        #endregion

        #region Protected Methods

        protected override void OnInitialize()
        {
            // BannerView must exist before the registration below and before OnStart, OnStop and
            // OnDispose touch it.
            BannerView = _wheelsViewFactory.CreateFinalMilestoneSummaryBanner(WonWedges);
            
            _blitzyFortuneAnimator.RegisterShowFinalMilestoneSummaryBannerAnimations(BannerView.GetShowBannerAction());
            
            _flyItemsConfig = _flyItemsViewFactory.CreateFlyItemsConfig();
            
            // With a FlyItemsCount of zero the list stays empty and the animator returns at once
            // without flying anything.
            for (var i = 0; i < _flyItemsConfig.FlyItemsCount; i++)
            {
                _dailyCreditsFlyItemsViews.Add(_flyItemsViewFactory.CreateFlyItemView(RewardType.Credits));
            }
        }

        protected override async void OnStart()
        {
            // The returned disposable is kept so OnStop can undo the reparenting.
            BannerSwappedParentDisposable = AddBannerToTheTopOfViewContext(BannerView.Content);
            
            await _blitzyFortuneAnimator.PlayShowFinalMilestoneSummaryBannerAnimationAsync(BannerView.Content.GetFramePulse(), StopToken);

            // The show animation may outlast the controller; returning here keeps a dead
            // controller from subscribing to the button.
            if (IsControllerDead)
                return;

            // Subscribing only after the show animation ends means clicks made while the banner is
            // still appearing are ignored.
            BannerView.CollectButtonClicked += OnCollectButtonClicked;
        }

        protected override void OnStop()
        {
            // Unsubscribing is harmless even if OnStart returned before subscribing, because
            // removing a handler that was never added does nothing.
            BannerView.CollectButtonClicked -= OnCollectButtonClicked;
            BannerSwappedParentDisposable.Dispose();
            Canvas.RemoveChild(BannerView.Content);
        }

        protected override void OnDispose()
        {
            BannerView.Dispose();
            _dailyCreditsFlyItemsViews.ForEach(x => x.Dispose());
        }

        /// <summary>
        /// Claims the reward before the fly animation starts, so the claim does not depend on the
        /// animation finishing or being cancelled.
        /// </summary>
        protected override async Task ShowRewardsAnimationAsync(CollectResultModel collectModel)
        {
            var dailyCreditsReward = collectModel.FinalMilestoneWheelReward;
            
            ClaimRewards(dailyCreditsReward.Id);
            
            await _finalMilestoneWheelAnimator.PlayDailyCreditsFlyingAnimationAsync(_dailyCreditsFlyItemsViews, _flyItemsConfig, BannerView, BannerView.DailyCreditsFlyingItemPlaceholder, _dailyCreditsWidgetPlaceholder, StopToken);
            
            // The collected event is raised only while the controller is alive, so a stop during
            // the flight suppresses it.
            if (IsControllerDead)
                return;

            _blitzyFortuneEventAggregator.FinalMilestoneWheelCollected.Raise(dailyCreditsReward);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Completes with Unit.Nothing only after CollectAndHideAsync has finished, so the result
        /// reaches the caller after the hide.
        /// </summary>
        private async void OnCollectButtonClicked()
        {
            await CollectAndHideAsync();

            Complete(Unit.Nothing);
        }

        #endregion
    }

    #endregion

    #region External
    
    /// <summary>
    /// Adds the credits widget node to the won wedges carried by the base parameters.
    /// </summary>
    internal class FinalMilestoneSummaryBannerControllerParameters : SummaryBannerControllerParameters
    {
        #region Public Fields

        public readonly AbstractNode DailyCreditsWidgetPlaceholder;

        #endregion

        #region Constructor

        public FinalMilestoneSummaryBannerControllerParameters(WonWedgeModel[] wonWedges, AbstractNode dailyCreditsWidgetPlaceholder) : base(wonWedges)
        {
            DailyCreditsWidgetPlaceholder = dailyCreditsWidgetPlaceholder;
        }

        #endregion
    }
    
    #endregion
}
