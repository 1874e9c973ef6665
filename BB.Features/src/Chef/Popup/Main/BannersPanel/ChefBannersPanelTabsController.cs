/*
 * Runs the chef popup's banners panel as a multi-tab controller over four tabs: Mission, Garden,
 * LeaderBoard and Slider. On start it builds the tabs component and the garden-watering tooltip
 * component on its canvas. It then picks the initial tab from the features-area tab provider,
 * activates that tab and preinitializes the other three. It subscribes to session events that
 * refresh the tab marks, the clipping, the logos and the after-tutorial tooltips. Tab clicks go
 * through analytics, a logo update and the base class's tab activation, and each tab's child
 * controller is built into that tab's own container. Both components are created by OnStart and
 * disposed by OnStop, which also removes the subscriptions.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Chef.Domain;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.BannersPanel.Garden;
using BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard;
using BB.Features.Chef.Popup.Main.BannersPanel.Mission;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelTabsController : MultiTabControllerWithResultBase<BannersPanelTabType>
    {
        private readonly IControllerFactory                                     _controllerFactory;
        private readonly ChefSession                                            _chefSession;
        private readonly ChefEventAggregator                                    _eventAggregator;
        private readonly IBannerViewsFactory                                    _viewsFactory;
        private readonly IChefTutorialStepsHolder                               _chefTutorialStepsHolder;
        private readonly IChefNavigationService                                 _navigationService;
        private readonly IChefAnalytics                                         _chefAnalytics;
        private readonly IChefFeaturesAreaTabProvider                           _featuresAreaTabProvider;
        /// <summary>
        /// These build the tooltip and tabs components from a container node; OnStart calls them
        /// with this controller's Canvas.
        /// </summary>
        private readonly Func<ContainerNode, IChefBannersPanelFirstSeedReadyForWateringTooltipComponent> _wateringTooltipComponentFactory;
        private readonly Func<ContainerNode, IChefBannersPanelTabsComponent>    _tabsComponentFactory;
        private readonly IChefSendTooltipImpressionCommand                      _tooltipImpressionCommand;
        private readonly IChefNavigationHolder                                  _navigationHolder;

        /// <summary>
        /// Tabs that SetInitialTab preinitializes are every entry except the initial one, e.g. an
        /// initial Garden preinitializes Mission, LeaderBoard and Slider. Unknown is not listed,
        /// and GetControllerBuilder throws for it.
        /// </summary>
        private readonly BannersPanelTabType[] _supportedTabs =
        {
            BannersPanelTabType.Mission, BannersPanelTabType.Garden, BannersPanelTabType.LeaderBoard,
            BannersPanelTabType.Slider
        };


        /// <summary>
        /// This LeaderBoard preview is added to the LeaderBoard container while a tutorial step is
        /// current. It stays null if its async creation did not complete, so
        /// OnChefTutorialCompleted removes it with a null check.
        /// </summary>
        private ILeaderBoardPreviewBannerView                        _tutorialView;
        
        private IChefBannersPanelTabsComponent                       _tabsComponent;
        private IChefBannersPanelFirstSeedReadyForWateringTooltipComponent _seedReadyForWateringTooltipComponent;

        public ChefBannersPanelTabsController(IControllerFactory controllerFactory, ChefSession chefSession, ChefEventAggregator eventAggregator, 
            IChefTutorialStepsHolder chefTutorialStepsHolder,
            IBannerViewsFactory viewsFactory, IChefNavigationService navigationService, IChefAnalytics chefAnalytics, IChefFeaturesAreaTabProvider featuresAreaTabProvider,
            Func<ContainerNode, IChefBannersPanelFirstSeedReadyForWateringTooltipComponent> wateringComponentFactory, 
            Func<ContainerNode, IChefBannersPanelTabsComponent> tabsComponentFactory, IChefSendTooltipImpressionCommand tooltipImpressionCommand, 
            IChefNavigationHolder navigationHolder) : base(new ChefBannersPanelTabConfigurationProvider())
        {
            _controllerFactory = controllerFactory;
            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _viewsFactory = viewsFactory;
            _chefTutorialStepsHolder = chefTutorialStepsHolder;
            _navigationService = navigationService;
            _chefAnalytics = chefAnalytics;
            _featuresAreaTabProvider = featuresAreaTabProvider;
            _wateringTooltipComponentFactory = wateringComponentFactory;
            _tabsComponentFactory = tabsComponentFactory;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _navigationHolder = navigationHolder;
        }

        /// <summary>
        /// The branding logo needs all three conditions: a special dish is available, it is not
        /// locked, and its characters are enabled. Otherwise the regular logo is requested.
        /// </summary>
        private bool ShouldShowBrandingLogo => _chefSession.Restaurant.IsSpecialDishAvailable && !_chefSession.Restaurant.SpecialDish.Locked && _chefSession.Restaurant.IsSpecialDishCharactersEnabled;
        
        /// <summary>
        /// True while the tutorial is on any step other than None; while true, logo requests and
        /// the live special dish mark are suppressed.
        /// </summary>
        private bool TutorialHasSteps => _chefTutorialStepsHolder.CurrentStep != Tutorial.ChefTutorialStepId.None;

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Both components must exist before SetupFeatureArea, which sets the initial tab and
            // indications through them, and before any subscribed handler can run.
            _tabsComponent = _tabsComponentFactory.Invoke(Canvas);
            _seedReadyForWateringTooltipComponent = _wateringTooltipComponentFactory.Invoke(Canvas);
            SetupFeatureArea();
            
            _eventAggregator.SpecialDishExpired.Subscribe(OnSpecialExpired);
            _seedReadyForWateringTooltipComponent.GardenTooltipButtonClicked += OnGardenTooltipButtonClicked;
            _tabsComponent.TabClicked += OnTabClicked;
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.SwitchBannersPanelClippingRequested.Subscribe(OnSwitchBannersPanelClippingRequested);
            _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Subscribe(ShowMissionTooltipAfterTutorialIfNeeded);
            _eventAggregator.KitchenClosed.Subscribe(ShowAfterTutorialTooltipsIfNeeded);

            // This covers starting on the main page after the tutorial; KitchenClosed reruns the
            // same check later.
            ShowAfterTutorialTooltipsIfNeeded();
        } 

        protected override void OnStop()
        {
            _eventAggregator.SpecialDishExpired.Unsubscribe(OnSpecialExpired);
            // This is subscribed only by SetTutorialState, which runs when a tutorial step was
            // current at start.
            _eventAggregator.TutorialCompleted.Unsubscribe(OnChefTutorialCompleted);
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.SwitchBannersPanelClippingRequested.Unsubscribe(OnSwitchBannersPanelClippingRequested);
            _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Unsubscribe(ShowMissionTooltipAfterTutorialIfNeeded);
            _eventAggregator.KitchenClosed.Unsubscribe(ShowAfterTutorialTooltipsIfNeeded);
            _seedReadyForWateringTooltipComponent.GardenTooltipButtonClicked -= OnGardenTooltipButtonClicked;
            _tabsComponent.TabClicked -= OnTabClicked;
            _seedReadyForWateringTooltipComponent.Dispose();
            _tabsComponent.Dispose();
        }

        /// <summary>
        /// Builds the child controller for a tab into that tab's container in the tabs component;
        /// Mission and Slider also receive this controller's ViewContext. Any other key, including
        /// Unknown, throws ArgumentOutOfRangeException.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(BannersPanelTabType panelTabKey, bool isInitial)
        {
            switch (panelTabKey)
            {
                case BannersPanelTabType.Garden:
                    return _controllerFactory.CreateEx<ChefGardenFeatureAreaController>()
                        .WithCanvas(_tabsComponent.GardenContainer);
                case BannersPanelTabType.Mission:
                    return _controllerFactory.CreateEx<ChefMissionBannerController>().WithContext(ViewContext).WithCanvas(_tabsComponent.MissionContainer);
                case BannersPanelTabType.LeaderBoard:
                    return _controllerFactory.CreateEx<LeaderBannerPreviewController>().WithCanvas(_tabsComponent.LeaderBoardContainer);
                case BannersPanelTabType.Slider:
                    return _controllerFactory.CreateEx<ChefBannersSliderController>().WithContext(ViewContext).WithCanvas(_tabsComponent.SliderContainer);
                default:
                    throw new ArgumentOutOfRangeException(nameof(panelTabKey), panelTabKey, null);
            }
        }

        protected override void OnDisposeInternal()
        {
        }

        /// <summary>
        /// Handles user tab switches. Entering Slider may show the special dish tooltip, then the
        /// animated logo state is applied. Last, the base class activation runs with a callback
        /// that sets the component's active tab.
        /// </summary>
        private void ActivateTab(BannersPanelTabType tab)
        {
            if (tab == BannersPanelTabType.Slider)
            {
                ShowSpecialTooltipAfterTutorialIfNeeded();
            }
            
            UpdateLogoState(tab);
            
            ActivateTabAsync(tab, () => _tabsComponent.SetActiveTabAsync(tab));
        }

        /// <summary>
        /// The live special dish mark appears with animation only when a special dish is available
        /// and no tutorial step is current; the garden and mission marks follow.
        /// </summary>
        private void ShowInitialIndications()
        {
            if (_chefSession.Restaurant.IsSpecialDishAvailable && !TutorialHasSteps)
            {
                _tabsComponent.ShowSpecialDishIndicationWithAnimationAsync(SliderTabIndication.Live);
            }
            UpdateIndications();
        }

        /// <summary>
        /// Sets the component's initial tab and the non-animated logo, activates the tab through
        /// the base class, then preinitializes the remaining supported tabs.
        /// </summary>
        private void SetInitialTab(BannersPanelTabType tab)
        {
            _tabsComponent.SetInitialTab(tab);
            UpdateInitialLogoState(tab);
            ActivateInitialTab(tab);
            _supportedTabs.Except(new[] { tab }).ForEach(PreinitializeTab);
            if (tab == BannersPanelTabType.LeaderBoard)
            {
                // Cancel the tooltip if featuring directly LeaderBoard tab 
                _chefSession.ShouldShowLeaderBoardFeatureAreaTab = false;
            }
        }

        /// <summary>
        /// Makes the same decision as UpdateLogoState but raises the non-animated logo requests,
        /// for the first tab shown. During a tutorial step nothing is raised, so the logo and menu
        /// character stay as they are.
        /// </summary>
        private void UpdateInitialLogoState(BannersPanelTabType tab)
        {
            if (TutorialHasSteps)
                return;
            
            if (tab == BannersPanelTabType.Slider && ShouldShowBrandingLogo)
            {
                _eventAggregator.MenuCharacterHideRequested.Raise();
                _eventAggregator.SpecialDishBannerBrandingLogoRequested.Raise();
            }
            else
            {
                _eventAggregator.MenuCharacterShowRequested.Raise();
                _eventAggregator.SpecialDishBannerRegularLogoRequested.Raise();
            }
        }

        /// <summary>
        /// The update mode is not inspected. Every data update refreshes the special dish mark
        /// without animation, plus the garden and mission marks.
        /// </summary>
        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            UpdateSpecialDishIndication();
            UpdateIndications();
        }
        
        private void UpdateSpecialDishIndication()
        {
            if (_chefSession.Restaurant.IsSpecialDishAvailable && !TutorialHasSteps)
            {
                _tabsComponent.ShowSpecialDishIndication(SliderTabIndication.Live);
            }
            else
            {
                _tabsComponent.HideSpecialDishIndication();
            }
        }

        /// <summary>
        /// Hides the special dish mark with animation when the event aggregator reports that the
        /// dish expired.
        /// </summary>
        private async void OnSpecialExpired()
        {
            await _tabsComponent.HideSpecialDishIndicationWithAnimationAsync();
        }
        
        /// <summary>
        /// Reached only when a tutorial step is current at start. The completion handler later
        /// removes the tutorial view and refreshes the special dish mark.
        /// </summary>
        private void SetTutorialState()
        {
            _eventAggregator.TutorialCompleted.Subscribe(OnChefTutorialCompleted);
            
            CreateAndAddTutorialView();
        }
        
        private async void CreateAndAddTutorialView()
        {
            // Creation is tied to StopToken. If it does not complete, for example because the
            // controller stopped first, nothing is stored or added.
            var operationResult = await _viewsFactory.CreateLeaderBoardPreviewBannerViewAsync(StopToken);
            if (!operationResult.IsCompleted)
                return;
        
            _tutorialView = operationResult.Result;
            _tutorialView.SetupAsTutorialView();
            _tabsComponent.LeaderBoardContainer.AddChildAsLast(_tutorialView);
        }

        private void SetupFeatureArea()
        {
            var tabType = _featuresAreaTabProvider.GetCurrentTabType();
            // Resets the session's current tab to Unknown before the initial tab is set up.
            _chefSession.CurrentFeatureAreaTabType = BannersPanelTabType.Unknown;
            SetInitialTab(tabType);
            ShowInitialIndications();
            
            if (TutorialHasSteps)
                SetTutorialState();
        }

        private void OnChefTutorialCompleted()
        {
            _tutorialView?.RemoveFromParent();
            UpdateSpecialDishIndication();
        }

        /// <summary>
        /// This is the tab-click counterpart of UpdateInitialLogoState and raises the animated logo
        /// requests. For example, clicking Slider with an unlocked special dish whose characters
        /// are enabled hides the menu character and animates in the branding logo. Any other tab
        /// shows the character and the regular logo.
        /// </summary>
        private void UpdateLogoState(BannersPanelTabType tab)
        {
            if (TutorialHasSteps)
                return;
            
            if (tab == BannersPanelTabType.Slider && ShouldShowBrandingLogo)
            {
                _eventAggregator.MenuCharacterHideRequested.Raise();
                _eventAggregator.SpecialDishBannerBrandingLogoWithAnimationRequested.Raise();
            }
            else
            {
                _eventAggregator.MenuCharacterShowRequested.Raise();
                _eventAggregator.SpecialDishBannerRegularLogoWithAnimationRequested.Raise();
            }
        }

        private void OnSwitchBannersPanelClippingRequested(bool isClipped)
        {
            _tabsComponent.ToggleClip(isClipped);
        }

        private void OnTabClicked(BannersPanelTabType tab)
        {
            // Analytics is sent with the session id before the tab is activated.
            _chefAnalytics.SendFeatureAreaTabClicked(_chefSession.Id, tab);
            ActivateTab(tab);
        }

        private void OnGardenTooltipButtonClicked()
        {
            // The tooltip button jumps straight to the Garden page through the navigation service.
            _navigationService.NavigateToPage(ChefPage.Garden);
        }

        private void UpdateIndications()
        {
            UpdateGardenIndication();
            UpdateMissionIndication();
        }

        private void UpdateMissionIndication()
        {
            // The mission tab mark is on exactly when the mission state is Completed.
            _tabsComponent.UpdateMissionStatus(_chefSession.Mission.State == ChefMissionState.Completed);
        }

        /// <summary>
        /// The watering tooltip's visibility follows the session flag directly. The garden tab mark
        /// is on when any of collecting, watering or planting is available; for example, watering
        /// available on its own turns it on.
        /// </summary>
        private void UpdateGardenIndication()
        {
            if (_chefSession.GardenStatus.ShouldShowFirstSeedReadyForWateringTooltip)
            {
                _seedReadyForWateringTooltipComponent.Show();
            }
            else
            {
                _seedReadyForWateringTooltipComponent.Hide();
            }
            
            _tabsComponent.UpdateGardenStatus(_chefSession.GardenStatus.IsReadyForCollecting || _chefSession.GardenWatering.IsWateringAvailable
                                                                                             || _chefSession.GardenStatus.IsReadyForPlanting);
        }

        /// <summary>
        /// Runs at start and on KitchenClosed, and only on the Main page with no tutorial steps
        /// held. It uses HasSteps, whereas TutorialHasSteps compares the current step with None.
        /// </summary>
        private void ShowAfterTutorialTooltipsIfNeeded()
        {
            if (_navigationHolder.CurrentPage == ChefPage.Main && !_chefTutorialStepsHolder.HasSteps)
            {
                ShowMissionTooltipAfterTutorialIfNeeded();
                ShowPlantTooltipAfterTutorialIfNeeded();
            }
        }
        
        /// <summary>
        /// This is also subscribed directly to ShowFeatureAreaMissionTooltipRequested, so that path
        /// skips the page and tutorial checks. The impression and the session flag are recorded
        /// only if the controller is still alive after the tooltip animation.
        /// </summary>
        private async void ShowMissionTooltipAfterTutorialIfNeeded()
        {
            if (_chefSession.Mission.Tooltips.ShouldShowBasketChaseTooltip)
            {
                await _tabsComponent.ShowMissionTooltipAsync();
                
                if (!IsControllerAlive)
                    return; // protection from closed app.
                
                _tooltipImpressionCommand.Execute("mission_basket_chase_tooltip_viewed");
                _chefSession.Mission.Tooltips.MissionAfterTutorialTooltipShown = true;
            }
        }

        /// <summary>
        /// Gated by the shouldShowNotPlantedFeatureAreaTooltip impression and skipped in the
        /// session where the tutorial finished. Once the tooltip is shown, that same impression key
        /// is set to false.
        /// </summary>
        private async void ShowPlantTooltipAfterTutorialIfNeeded()
        {
            if (_chefSession.GardenStatus.IsImpressionActive("shouldShowNotPlantedFeatureAreaTooltip") && !_chefSession.TutorialFinishedInCurrentSession)
            {
                await _tabsComponent.ShowPlantTooltipAsync();
                
                if (!IsControllerAlive)
                    return; // protection from closed app.
                
                _tooltipImpressionCommand.Execute("feature_area_not_planted_tooltip_viewed");
                _chefSession.GardenStatus.Impressions["shouldShowNotPlantedFeatureAreaTooltip"] = false;
            }
        }
        
        /// <summary>
        /// Reached only from ActivateTab on the Slider tab, so it is checked on each switch to
        /// Slider. It needs the session's after-tutorial flag and no tutorial steps held, and it
        /// marks the tooltip as shown afterwards.
        /// </summary>
        private async void ShowSpecialTooltipAfterTutorialIfNeeded()
        {
            if (_chefSession.Restaurant.ShouldShowSpecialDishAfterTutorialTooltip && !_chefTutorialStepsHolder.HasSteps)
            {
                await _tabsComponent.ShowSpecialTooltipAsync();
                
                if (!IsControllerAlive)
                    return; // protection from closed app.
                
                _tooltipImpressionCommand.Execute("feature_area_special_dish_tooltip_viewed");
                _chefSession.Restaurant.SpecialDishAfterTutorialTooltipShown = true;
            }
        }
    }
}
