/*
 * Builds the daily wheel views from a wheels model. CreateWheels creates the outer and inner
 * wheels from their configurations and the elite banner, attaches the inner wheel and banner to
 * the outer wheel, and enables its spin button. Each wheel gets wedges only when the received
 * wedge count matches the count its view requires. Wedge content comes from each wedge's promised
 * regular reward. Redrawing is switched off on both wheels as the last step before the outer wheel
 * is returned.
 */
using System.Linq;
using BB.Assets;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Common
{
    internal class DailyWheelViewFactory : IDailyWheelViewFactory
    {
        private static readonly Logger Log = BlitzyFortuneFeature.GetLogger(nameof(DailyWheelViewFactory));

        private readonly IUiFactory                    _uiFactory;
        private readonly IBlitzyFortunePathResolver    _pathResolver;
        private readonly IRewardViewFactory            _rewardViewFactory;

        public DailyWheelViewFactory(
            IUiFactory                  uiFactory,
            IBlitzyFortunePathResolver  pathResolver,
            IRewardViewFactory          rewardViewFactory)
        {
            _uiFactory              = uiFactory;
            _pathResolver           = pathResolver;
            _rewardViewFactory      = rewardViewFactory;
        }

        /// <summary>
        /// Callers get only the outer view; the inner wheel and elite banner are reachable through
        /// the setters called on it.
        /// </summary>
        public IOuterWheelView CreateWheels(string asset, WheelsModel wheels, bool eliteUnlocked) =>
            CreateRegularWheels(asset, wheels, eliteUnlocked);

        private static void SwitchOffWheelsRedrawing(params IWheelView[] wheels) =>
            wheels.ForEach(w => w.SwitchOffRedrawMode());

        private IOuterWheelView CreateRegularWheels(
            string          skin,
            WheelsModel     wheels,
            bool            eliteUnlocked)
        {
            var outerWheel = CreateWheel<IOuterWheelView>(skin, wheels.OuterWheel.WheelConfiguration.Type, wheels.OuterWheel.WheelConfiguration.Wedges);
            var innerWheel = CreateWheel<IInnerWheelView>(skin, wheels.InnerWheel.WheelConfiguration.Type, wheels.InnerWheel.WheelConfiguration.Wedges);
            var eliteBanner = CreateEliteBanner(skin);
            
            outerWheel.SetInnerWheel(innerWheel);
            // The banner is always shown; when the elite wheel is locked, its overlay is shown as
            // well.
            eliteBanner.ShowBanner();
            outerWheel.SetEliteBanner(eliteBanner);
            outerWheel.SetSpinButtonActive();

            if (!eliteUnlocked)
            {
                outerWheel.LockEliteWheel();
                eliteBanner.ShowOverlay();
            }

            // Runs after wedges, banner and lock state are applied, and covers the two wheels but
            // not the banner.
            SwitchOffWheelsRedrawing(outerWheel, innerWheel);

            return outerWheel;
        }
        
        private TView CreateWheel<TView>(
            string          skin,
            WheelType       wheelType,
            WedgeModel[]    wedges) where TView : IWheelView
        {
            var path = _pathResolver.GetDailyWheelPath(skin, wheelType);
            var view = _uiFactory.Create<TView>(path, true);

            // Example: 8 wedges received for a view needing 12 logs a ClientServerContracts error
            // and returns the wheel with no wedges at all, not a partial set.
            if (wedges.Length == view.RequiredWedgesQuantity)
            {
                var wedgeViews = CreateWedges(skin, wheelType, wedges);
                view.SetWedges(wedgeViews);
            }
            else
            {
                Log.Error(LogCategory.ClientServerContracts,
                    $"Received wedges quantity ({wedges.Length}) does not match expected wedges quantity ({view.RequiredWedgesQuantity}). Wedges views are not created.");
            }

            return view;
        }

        private IEliteBannerView CreateEliteBanner(string asset)
        {
            var path    = _pathResolver.GetEliteBannerPath(asset);
            var view    = _uiFactory.Create<IEliteBannerView>(path, true);

            return view;
        }

        private IWedgeView[] CreateWedges(
            string          asset,
            WheelType       wheelType,
            WedgeModel[]    wedges) =>
            wedges
                .Select(wedge => CreateWedge(asset, wheelType, wedge))
                .ToArray();

        /// <summary>
        /// Regular wedges use the plain wedge view; every other type gets a top wedge sized for the
        /// wheel and colored by wedge type. Both the content view and the amount text come from the
        /// promised regular reward.
        /// </summary>
        private IWedgeView CreateWedge(string asset, WheelType wheelType, WedgeModel model)
        {
            var path = _pathResolver.GetWedgePath(asset, wheelType, model.Type);

            var wedgeView =
                model.Type == WedgeType.Regular
                ? CreateRegularWedge(path)
                : CreateTopWedge(path, wheelType, model.Type);

            var rewardModel = model.PromisedReward.RegularReward;
            var contentView = _rewardViewFactory.Create(rewardModel);
            wedgeView.SetWedgeContent(contentView, model.PromisedReward.RegularReward.Amount.ToString());

            return wedgeView;
        }

        private IWedgeView CreateRegularWedge(string path) =>
            _uiFactory.Create<IWedgeView>(path, true);

        private IWedgeView CreateTopWedge(string path, WheelType wheelType, WedgeType wedgeType)
        {
            var view = _uiFactory.Create<ITopWedgeView>(path, true);
            view.SetWedgeSize(wheelType);
            view.SetBackgroundColor(wedgeType);

            return view;
        }
    }
}
