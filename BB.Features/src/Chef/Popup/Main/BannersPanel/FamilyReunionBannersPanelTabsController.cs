/*
 * Extends the base feature-area banner tabs controller with a special dish logo child controller
 * and three tooltips shown after the tutorial. The mission and plant tooltips are tried at start,
 * again whenever the kitchen closes, and only while the main page is current and no tutorial steps
 * remain. The mission tooltip can also be requested directly through an aggregator event, which
 * skips that page and tutorial check. The special tooltip is tried whenever the slider tab is
 * activated. After a tooltip's show completes, an impression is sent and a session flag is stored,
 * but only if the controller is still alive.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using Ioc;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel {
    internal class FamilyReunionBannersPanelTabsController : ChefBannersPanelTabsController {
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefTutorialStepsHolder _chefTutorialStepsHolder;
        private readonly Func<ContainerNode, IFamilyReunionBannersPanelTabsComponent> _tabsComponentFactory;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Cached by CreateTabsComponent; OnStop and the tooltip methods dereference it.
        /// </summary>
        private IFamilyReunionBannersPanelTabsComponent _tabsComponent;

        public FamilyReunionBannersPanelTabsController(IControllerFactory controllerFactory,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefTutorialStepsHolder chefTutorialStepsHolder,
            IBannerViewsFactory viewsFactory,
            Func<ContainerNode, IFamilyReunionBannersPanelTabsComponent> tabsComponentFactory,
            Func<ContainerNode, IChefBannersPanelLogoComponent> logoComponentFactory,
            IChefNavigationService navigationService,
            IChefAnalytics chefAnalytics,
            IChefFeaturesAreaTabProvider featuresAreaTabProvider,
            Func<ContainerNode, IChefBannersPanelFirstSeedReadyForWateringTooltipComponent> wateringComponentFactory,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand,
            IChefNavigationHolder navigationHolder,
            ICreateControllerCommand createControllerCommand) : base(controllerFactory,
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
            _eventAggregator = eventAggregator;
            _chefTutorialStepsHolder = chefTutorialStepsHolder;
            _tabsComponentFactory = tabsComponentFactory;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _navigationHolder = navigationHolder;
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// The logo shows only when a special dish exists and is unlocked.
        /// </summary>
        protected override bool ShouldShowBrandingLogo =>
            _chefSession.Restaurant.IsSpecialDishAvailable && !_chefSession.Restaurant.SpecialDish.Locked;

        protected override void OnInitialize() {
            base.OnInitialize();
            // Adds the special dish logo as a child controller on this controller's canvas, with
            // the feature area as its owner type.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController,
                ChefSpecialDishLogoController.Parameters>(this,
                new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.FeatureArea),
                null,
                null,
                Canvas,
                null);
        }

        protected override void OnStart() {
            base.OnStart();
            _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Subscribe(
                ShowMissionTooltipAfterTutorialIfNeeded);
            // Closing the kitchen re-runs the post-tutorial check, so a tooltip blocked earlier by
            // page or tutorial state can still appear later.
            _eventAggregator.KitchenClosed.Subscribe(ShowAfterTutorialTooltipsIfNeeded);
            // Also checked right away, because the kitchen-closed event may not fire during this
            // start.
            ShowAfterTutorialTooltipsIfNeeded();
        }

        protected override void OnStop() {
            base.OnStop();
            // Disposing the component detaches any input handlers left by tooltips still pending.
            _tabsComponent.Dispose();
            _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Unsubscribe(
                ShowMissionTooltipAfterTutorialIfNeeded);
            _eventAggregator.KitchenClosed.Unsubscribe(ShowAfterTutorialTooltipsIfNeeded);
        }

        protected override void ActivateTab(BannersPanelTabType tab) {
            if (tab == BannersPanelTabType.Slider) {
                // The method is async void, so the tooltip starts without blocking tab activation
                // and base.ActivateTab runs immediately.
                ShowSpecialTooltipAfterTutorialIfNeeded();
            }

            base.ActivateTab(tab);
        }

        protected override IChefBannersPanelTabsComponent CreateTabsComponent() {
            // The assignment expression both caches the component and returns it to the base
            // class.
            return _tabsComponent = _tabsComponentFactory(Canvas);
        }

        private void ShowAfterTutorialTooltipsIfNeeded() {
            if (_navigationHolder.CurrentPage == ChefPage.Main && !_chefTutorialStepsHolder.HasSteps) {
                ShowMissionTooltipAfterTutorialIfNeeded();
                ShowPlantTooltipAfterTutorialIfNeeded();
            }
        }

        /// <summary>
        /// Runs the mission tooltip whenever the session says to, with no page or tutorial check of
        /// its own.
        /// </summary>
        private async void ShowMissionTooltipAfterTutorialIfNeeded() {
            if (_chefSession.Mission.Tooltips.ShouldShowBasketChaseTooltip) {
                await _tabsComponent.ShowMissionTooltipAsync();

                // The controller may stop while the tooltip animation is awaited. In that case no
                // impression is sent and the flag stays unset.
                if (IsControllerAlive) {
                    _tooltipImpressionCommand.Execute("mission_basket_chase_tooltip_viewed");
                    _chefSession.Mission.Tooltips.MissionAfterTutorialTooltipShown = true;
                }
            }
        }

        private async void ShowPlantTooltipAfterTutorialIfNeeded() {
            // The plant tooltip needs the garden impression to be active and the tutorial not to
            // have finished in this session. The same key string is cleared below, so both places
            // must match.
            if (_chefSession.GardenStatus.IsImpressionActive(
                "shouldShowNotPlantedFeatureAreaTooltip") &&
                !_chefSession.TutorialFinishedInCurrentSession) {
                await _tabsComponent.ShowPlantTooltipAsync();

                if (IsControllerAlive) {
                    _tooltipImpressionCommand.Execute("feature_area_not_planted_tooltip_viewed");
                    // Setting the impression to false keeps this tooltip from passing the check
                    // again.
                    _chefSession.GardenStatus.Impressions[
                        "shouldShowNotPlantedFeatureAreaTooltip"] = false;
                }
            }
        }

        /// <summary>
        /// Uses the same tutorial-steps guard as the other tooltips but has no page check, because
        /// tab activation triggers it.
        /// </summary>
        private async void ShowSpecialTooltipAfterTutorialIfNeeded() {
            if (_chefSession.Restaurant.ShouldShowSpecialDishAfterTutorialTooltip &&
                !_chefTutorialStepsHolder.HasSteps) {
                await _tabsComponent.ShowSpecialTooltipAsync();
                if (IsControllerAlive) {
                    _tooltipImpressionCommand.Execute("feature_area_special_dish_tooltip_viewed");
                    _chefSession.Restaurant.SpecialDishAfterTutorialTooltipShown = true;
                }
            }
        }
    }
}
