/*
 * Extends the base wonderland banner tabs controller with a mission tooltip shown on start.
 * CreateTabsComponent caches the wonderland tabs component. OnStart uses that component to show
 * the tooltip when the session asks for it, and OnStop disposes the component before the base
 * teardown. No session flag is written here after the tooltip is shown.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel {
    internal class WonderlandBannersPanelTabsController : ChefBannersPanelTabsController {
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly Func<ContainerNode, IWonderlandBannersPanelTabsComponent> _tabsComponentFactory;
        private readonly ChefSession _chefSession;
        /// <summary>
        /// Set by CreateTabsComponent; OnStart and OnStop rely on it already being created.
        /// </summary>
        private IWonderlandBannersPanelTabsComponent _tabsComponent;

        public WonderlandBannersPanelTabsController(IControllerFactory controllerFactory,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefTutorialStepsHolder chefTutorialStepsHolder,
            IBannerViewsFactory viewsFactory,
            Func<ContainerNode, IWonderlandBannersPanelTabsComponent> tabsComponentFactory,
            Func<ContainerNode, IChefBannersPanelLogoComponent> logoComponentFactory,
            IChefNavigationService navigationService,
            IChefAnalytics chefAnalytics,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand,
            IChefFeaturesAreaTabProvider featuresAreaTabProvider,
            Func<ContainerNode, IChefBannersPanelFirstSeedReadyForWateringTooltipComponent> wateringComponentFactory)
            : base(controllerFactory,
                chefSession,
                eventAggregator,
                chefTutorialStepsHolder,
                viewsFactory,
                logoComponentFactory,
                navigationService,
                chefAnalytics,
                featuresAreaTabProvider,
                wateringComponentFactory) {
            _chefSession = chefSession;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _tabsComponentFactory = tabsComponentFactory;
        }

        protected override void OnStart() {
            base.OnStart();
            ShowInitialTooltips();
        }

        protected override void OnStop() {
            // Disposing first detaches the tooltip's input handler if its show is still pending.
            _tabsComponent.Dispose();
            base.OnStop();
        }

        protected override IChefBannersPanelTabsComponent CreateTabsComponent() {
            _tabsComponent = _tabsComponentFactory(Canvas);
            return _tabsComponent;
        }

        private void ShowInitialTooltips() {
            // The tooltip is shown on each start for as long as the session flag stays true, since
            // this controller never changes it.
            if (_chefSession.Mission.Tooltips.ShouldShowBasketChaseTooltip) {
                _tabsComponent.ShowMissionBasketChaseTooltip();
                // The impression is sent as soon as the show begins, because
                // ShowMissionBasketChaseTooltip returns without waiting for the animation.
                _tooltipImpressionCommand.Execute("mission_basket_chase_tooltip_viewed");
            }
        }
    }
}
