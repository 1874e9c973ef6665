/*
 * Coordinates the garden boosts panel. It passes Initialize, SetData, UpdateBoosts and Dispose on
 * to every boost button presenter, owns the panel component, and decides visibility from the
 * garden rules and the tutorial data. Initialize must come before SetData, and SetData before the
 * visibility and tooltip calls, because those read the controller and garden stored there. It also
 * opens the boosts info popup from the info button and sends impressions: one each time the
 * tooltip is shown, and a one-time tutorial impression when the panel is visible during the
 * tutorial.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Garden.Boosts.InfoPopup;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Utils;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal class ChefGardenBoostsPanelPresenter : IChefGardenBoostsPanelPresenter {
        private readonly IChefGardenBoostButtonPresenter[] _boostPresenters;
        private readonly IShowChefGardenBoostsInfoPopupCommand _showInfoPopupCommand;
        private readonly IChefImpressionService _chefImpressionService;
        private readonly IChefImpressionFactory _chefImpressionFactory;
        private readonly Func<ContainerNode, IChefGardenBoostsPanelComponent> _componentFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        
        /// <summary>
        /// Created in Initialize from the component factory; protected so subclasses can reach the
        /// view.
        /// </summary>
        protected IChefGardenBoostsPanelComponent Component;
        
        private ControllerBase _controller;
        private ChefGarden _garden;
        /// <summary>
        /// Remembers whether the panel is already visible, so UpdateBoostsPanelVisibility reveals
        /// it at most once.
        /// </summary>
        private bool _isPanelShown;

        public ChefGardenBoostsPanelPresenter(
            IChefGardenBoostButtonPresenter[] boostPresenters,
            IChefImpressionService chefImpressionService,
            IChefImpressionFactory chefImpressionFactory,
            Func<ContainerNode, IChefGardenBoostsPanelComponent> componentFactory,
            IShowChefGardenBoostsInfoPopupCommand showInfoPopupCommand,
            IOverlayFactory overlayFactory,
            IChefGardenTutorialDataProvider tutorialDataProvider,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand
        ) {
            _boostPresenters = boostPresenters;
            _componentFactory = componentFactory;
            _showInfoPopupCommand = showInfoPopupCommand;
            _overlayFactory = overlayFactory;
            _chefImpressionService = chefImpressionService;
            _chefImpressionFactory = chefImpressionFactory;
            _tutorialDataProvider = tutorialDataProvider;
            _tooltipImpressionCommand = tooltipImpressionCommand;
        }
        
        /// <summary>
        /// Both the garden rule and the tutorial provider must allow the panel; subclasses can
        /// override this.
        /// </summary>
        protected virtual bool ShouldShowBoostsPanel =>
            _garden.Rules.ShouldShowBoostArea && _tutorialDataProvider.ShouldShowBoostsPanel;

        public void Initialize(ControllerBase controller, ContainerNode rootNode) {
            _controller = controller;
            
            // All button presenters share the same root node and controller and are initialized
            // before the panel component is built.
            _boostPresenters.ForEach(p => p.Initialize(_controller, rootNode));
            
            Component = _componentFactory(rootNode);
            Component.InfoButtonClicked += OnInfoButtonClicked;
        }

        public virtual void SetData(ChefGarden garden) {
            _garden = garden;
            
            _boostPresenters.ForEach(p => p.SetData(garden));
            
            // The visibility is set without animation, and the flag records the same result for
            // later reveal checks.
            Component.SetVisibility(ShouldShowBoostsPanel);
            _isPanelShown = ShouldShowBoostsPanel;
            SendTutorialImpressionIfNeeded();
        }

        public void ShowBoostersTooltip() {
            Component.ShowBoostersTooltip();
            
            var impressionDto = _chefImpressionFactory.CreateGardenBoostersTooltipShowedImpression();
            // The impression send is not awaited; it is tied to the controller's stop token.
            _chefImpressionService.SendImpressionAsync(impressionDto, _controller.StopToken);
        }

        public void UpdateBoosts() {
            _boostPresenters.ForEach(p => p.UpdateBoost());
        }

        public void UpdateBoostsPanelVisibility() {
            // Only ever reveals the panel, never hides it. For example, SetData with the tutorial
            // forbidding the panel leaves _isPanelShown false; once the provider allows it, this
            // call plays Show, sets the flag and tries the tutorial impression.
            if (!_isPanelShown && ShouldShowBoostsPanel) {
                Component.Show();
                _isPanelShown = true;
                SendTutorialImpressionIfNeeded();
            }
        } 

        public void Dispose() {
            // Button presenters are disposed first, then the component's handler is removed and
            // the component is disposed.
            _boostPresenters.ForEach(p => p.Dispose());
            Component.InfoButtonClicked -= OnInfoButtonClicked;
            Component.Dispose();
        }

        private async void OnInfoButtonClicked() {
            // Uses the same overlay, lock and stop check as the boost buttons, so a stopped
            // controller opens no popup.
            using (_overlayFactory.Show(_controller.ViewContext, OverlaySettings.InvisibleOverlay)) {
                using (var lockedViewContext = await _controller.ViewContext.LockAsync()) {
                    if (_controller.StopToken.IsCancellationRequested) {
                        return;
                    }

                    await _showInfoPopupCommand.ExecuteAsync(lockedViewContext, _controller.StopToken);
                }
            }
        }

        private void SendTutorialImpressionIfNeeded() {
            // Requires the tutorial not to be inactivated, the panel to be visible and the
            // impression not yet recorded on the garden. Recording it afterwards makes later calls
            // skip it.
            if (_tutorialDataProvider.TutorialState != ChefGardenTutorialState.Inactivated &&
                !_garden.IsImpressionActive("boostAreaShownOnTutorial") && _isPanelShown) {
                _tooltipImpressionCommand.Execute("garden_boost_area_on_tutorial_viewed");
                _garden.UpdateImpression("boostAreaShownOnTutorial", true);
            }
        }
    }
}
