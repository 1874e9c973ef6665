/*
 * Builds the wheel screens' views from models: regular, final milestone and golden wheels, their
 * banners, the summary banners and a purchase button. Each wheel is created from a resolved asset
 * path through the UI factory. It is filled with wedge views only when the received wedge count
 * matches what the wheel view requires; otherwise an error is logged and the wheel is returned
 * without wedges. Outer wheels get their inner wheel and banner attached after both are made.
 * Summary banners take one won wedge per wheel type and show its reward either as a plain amount
 * or through its style UI.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.BlitzyFortune.ErrorHandling;
using BB.Features.Composition;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Logging;
using Core;
using XLog;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal class WheelsViewFactory : IWheelsViewFactory
    {
        private static readonly Logger Log = BlitzyFortuneFeature.GetLogger(nameof(WheelsViewFactory));

        private readonly IUiFactory _uiFactory;
        private readonly IWheelsPathResolver _wheelsPathResolver;
        private readonly IWheelsBannersPathResolver _bannersPathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IWedgesViewFactory _wedgesViewFactory;
        private readonly ICreateFeaturedSystemViewCommand _createFeaturedSystemViewCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        /// <summary>
        /// Makes a binding error handler for a given error context; it is called once per purchase
        /// button, with a new Blitzy Fortune context each time.
        /// </summary>
        private readonly Func<ErrorContextBase, IRenderingModelBindingErrorHandler> _bindingErrorHandlerFactory;

        public WheelsViewFactory(
            IUiFactory uiFactory,
            IWheelsPathResolver wheelsPathResolver,
            IWheelsBannersPathResolver bannersPathResolver,
            IRewardViewFactory rewardViewFactory,
            IWedgesViewFactory wedgesViewFactory,

            ICreateFeaturedSystemViewCommand createFeaturedSystemViewCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            Func<ErrorContextBase, IRenderingModelBindingErrorHandler> bindingErrorHandlerFactory)
        {
            _uiFactory = uiFactory;
            _wheelsPathResolver = wheelsPathResolver;
            _bannersPathResolver = bannersPathResolver;
            _rewardViewFactory = rewardViewFactory;
            _wedgesViewFactory = wedgesViewFactory;

            _createFeaturedSystemViewCommand = createFeaturedSystemViewCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _bindingErrorHandlerFactory = bindingErrorHandlerFactory;
        }

        public IRegularOuterWheelView CreateRegularWheels(
            WheelsModel wheels,
            bool eliteUnlocked,
            bool spinButtonActive)
        {
            // Both wheels are built through CreateWheel, so either may come back without wedges if
            // its count is wrong.
            IRegularOuterWheelView outerWheelView =
                CreateWheel<IRegularOuterWheelView>(
                    WheelType.Outer,
                    wheels.OuterWheel.WheelConfiguration.Wedges);

            IInnerWheelView innerWheelView =
                CreateWheel<IInnerWheelView>(
                    WheelType.Inner,
                    wheels.InnerWheel.WheelConfiguration.Wedges);

            IEliteBannerView eliteBannerView = CreateEliteBanner();

            outerWheelView.InnerWheel = innerWheelView;
            // The banner is always shown first; locking, when needed, is applied afterwards.
            eliteBannerView.ShowBanner();
            outerWheelView.EliteBanner = eliteBannerView;

            // Example: eliteUnlocked false and spinButtonActive true lock the elite wheel and
            // banner but leave the button active.
            if (!eliteUnlocked)
            {
                outerWheelView.LockEliteWheel();
                eliteBannerView.LockBanner();
            }

            if (!spinButtonActive)
            {
                outerWheelView.WheelButton.MakeInactive();
            }

            return outerWheelView;
        }

        /// <summary>
        /// Same pattern with the bonus wheel types, but with no lock or button handling, and the
        /// inner wheel is switched to its final milestone look before being attached.
        /// </summary>
        public IFinalMilestoneOuterWheelView CreateFinalMilestoneWheels(WheelsModel wheels)
        {
            IFinalMilestoneOuterWheelView outerWheelView =
                CreateWheel<IFinalMilestoneOuterWheelView>(
                    WheelType.BonusOuter,
                    wheels.FinalMilestoneOuterWheel.WheelConfiguration.Wedges);

            IInnerWheelView innerWheelView =
                CreateWheel<IInnerWheelView>(
                    WheelType.BonusInner,
                    wheels.FinalMilestoneInnerWheel.WheelConfiguration.Wedges);

            IFinalMilestoneWheelBannerView finalMilestoneWheelBanner = CreateFinalMilestoneWheelBanner();

            innerWheelView.SwitchToFinalMilestoneView();
            outerWheelView.InnerWheel = innerWheelView;
            outerWheelView.FinalMilestoneBanner = finalMilestoneWheelBanner;

            return outerWheelView;
        }

        /// <summary>
        /// Builds a single wheel; no inner wheel or banner is attached.
        /// </summary>
        public IGoldenWheelView CreateGoldenWheel(WheelModel wheel) =>
            CreateWheel<IGoldenWheelView>(
                WheelType.Paid,
                wheel.WheelConfiguration.Wedges);

        /// <summary>
        /// Wraps the rendering model's Id in a standalone feature context bound to the given
        /// controller and the triggering system. It then hands the model, context and error handler
        /// to the featured system command and returns that task as is, without awaiting it here.
        /// </summary>
        public Task<OperationResult<IContentView>> CreatePurchaseButtonAsync(
            RenderingModel model,
            ControllerBase controller,
            CancellationToken token)
        {
            var featureContextModel = new StandaloneContextModel { Id = model.Id };
            var context = new StandaloneFeatureContext(controller, featureContextModel, _featuredTriggeringSystem);

            // A new error context and a new handler are made on each call.
            IRenderingModelBindingErrorHandler errorHandler =
                _bindingErrorHandlerFactory(
                    new BlitzyFortuneErrorContext());

            return _createFeaturedSystemViewCommand.ExecuteAsync(
                model,
                context,
                errorHandler,
                token);
        }

        public IRegularSummaryBannerView CreateRegularSummaryBanner(
            WonWedgeModel[] wonWedges,
            bool eliteUnlocked)
        {
            // Takes the first won wedge of the inner wheel; if no wedge has that type, First
            // throws InvalidOperationException.
            RewardModel regularReward =
                wonWedges
                    .Where(w => w.WheelType == WheelType.Inner)
                    .Select(w => w.PromisedReward)
                    .First()
                    .RegularReward;

            // The elite reward comes from the outer wheel's wedge, but still from its
            // RegularReward field.
            RewardModel eliteReward =
                wonWedges
                    .Where(w => w.WheelType == WheelType.Outer)
                    .Select(w => w.PromisedReward)
                    .First()
                    .RegularReward;

            var summaryBanner = _uiFactory.Create<IRegularSummaryBannerView>(_wheelsPathResolver.GetRegularSummaryBannerPath());
            IContentView regularRewardView = _rewardViewFactory.Create(regularReward);
            IContentView eliteRewardView = _rewardViewFactory.Create(eliteReward);
            // Each reward is shown as a plain amount when it has no style UI, otherwise through
            // its style UI view.
            SetRegularReward(regularRewardView, regularReward, summaryBanner);
            SetEliteReward(eliteRewardView, eliteReward, summaryBanner);
            // The banner is created hidden. Only the lock is chosen here: shown when eliteUnlocked
            // is false, hidden when it is true.
            summaryBanner.HideBanner();
            if (eliteUnlocked)
            {
                summaryBanner.HideLock();
            }
            else
            {
                summaryBanner.ShowLock();
            }
            return summaryBanner;
        }

        public IFinalMilestoneSummaryBannerView CreateFinalMilestoneSummaryBanner(WonWedgeModel[] wonWedges)
        {
            // The amount comes from the BonusInner wedge and the duration in days from the
            // BonusOuter wedge. If several wedges share a type only the first counts, and if none
            // has it First throws.
            int dailyCreditsAmount =
                wonWedges
                    .Where(w => w.WheelType == WheelType.BonusInner)
                    .Select(w => w.PromisedReward)
                    .First()
                    .DailyCreditsAmount;

            int dailyCreditsDuration =
                wonWedges
                    .Where(w => w.WheelType == WheelType.BonusOuter)
                    .Select(w => w.PromisedReward)
                    .First()
                    .DailyCreditsDurationDays;

            var summaryBanner =
                _uiFactory.Create<IFinalMilestoneSummaryBannerView>(
                    _wheelsPathResolver.GetFinalMilestoneSummaryBannerPath());

            summaryBanner.SetDailyCreditsAmount(dailyCreditsAmount);
            summaryBanner.SetDailyCreditsDuration(dailyCreditsDuration);

            return summaryBanner;
        }

        /// <summary>
        /// Unlike the other summary builders, this takes a single won wedge and needs no type
        /// filter.
        /// </summary>
        public IGoldenWheelSummaryBannerView CreateGoldenWheelSummaryBanner(WonWedgeModel wonWedge)
        {
            RewardModel promisedReward = wonWedge.PromisedReward.RegularReward;
            IGoldenWheelSummaryBannerView summaryBanner = _uiFactory.Create<IGoldenWheelSummaryBannerView>(
                _wheelsPathResolver.GetGoldenWheelSummaryBannerPath());

            IContentView rewardView = _rewardViewFactory.Create(promisedReward);

            // Example: a reward with Amount 500 and no style UI is shown with Amount's text,
            // "500". When any style UI is set, the banner uses the reward view alone.
            if (promisedReward.Options.StyleUi == null)
            {
                summaryBanner.SetSimpleReward(rewardView, promisedReward.Amount.ToString());
            }
            else
            {
                summaryBanner.SetStyleUiReward(rewardView);
            }

            return summaryBanner;
        }

        private IFinalMilestoneWheelBannerView CreateFinalMilestoneWheelBanner()
        {
            string finalMilestoneWheelBannerPath = _bannersPathResolver.GetFinalMilestoneWheelBannerPath();

            return _uiFactory.Create<IFinalMilestoneWheelBannerView>(finalMilestoneWheelBannerPath);
        }

        /// <summary>
        /// SetRegularReward and SetEliteReward share one rule and differ only in the banner slot
        /// they fill: a null StyleUi means a simple reward with the amount text, and anything else
        /// means the style UI slot.
        /// </summary>
        private static void SetRegularReward(
            IContentView view,
            RewardModel model,
            IRegularSummaryBannerView banner)
        {
            if (model.Options.StyleUi == null)
            {
                banner.SetRegularSimpleReward(view, model.Amount.ToString());
            }
            else
            {
                banner.SetRegularStyleUiReward(view);
            }
        }

        private static void SetEliteReward(
            IContentView view,
            RewardModel model,
            IRegularSummaryBannerView banner)
        {
            if (model.Options.StyleUi == null)
            {
                banner.SetEliteSimpleReward(view, model.Amount.ToString());
            }
            else
            {
                banner.SetEliteStyleUiReward(view);
            }
        }

        /// <summary>
        /// Resolves the wheel's asset path from its type and creates the view, then checks the
        /// wedge count before building any wedges.
        /// </summary>
        private TView CreateWheel<TView>(
            WheelType wheelType,
            WedgeModel[] wedges)
            where TView : IWheelView
        {
            string wheelPath = _wheelsPathResolver.GetWheelPath(wheelType);
            TView wheelView = _uiFactory.Create<TView>(wheelPath);

            // Example: 12 wedges received for a view whose RequiredWedgesQuantity is 12 are all
            // built; 10 received for 12 required builds none.
            if (wedges.Length == wheelView.RequiredWedgesQuantity)
            {
                IWedgeView[] wedgeViews = CreateWedges(wheelType, wedges);

                wheelView.SetWedges(wedgeViews);
            }
            else
            {
                // Logged under client-server contracts. The wheel is still returned, just without
                // wedge views, so callers get no exception.
                Log.Error(
                    LogCategory.ClientServerContracts,
                    $"Received wedges quantity ({wedges.Length}) does not match expected wedges quantity ({wheelView.RequiredWedgesQuantity}). Wedges views are not created.");
            }

            return wheelView;
        }

        private IEliteBannerView CreateEliteBanner()
        {
            string eliteBannerPath = _wheelsPathResolver.GetEliteBannerPath();

            return _uiFactory.Create<IEliteBannerView>(eliteBannerPath);
        }

        /// <summary>
        /// One wedge view per model, in input order, each made for the given wheel type.
        /// </summary>
        private IWedgeView[] CreateWedges(WheelType wheelType, WedgeModel[] wedges) =>
            wedges
                .Select(wedge => _wedgesViewFactory.CreateWedge(wheelType, wedge))
                .ToArray();
    }
}
