/*
 * Drives the garden's auto-watering boost button on top of the shared boost button base. It adds
 * elite-subscription behaviour and reacts to auto-watering boosts activated through the boosts
 * manager. SetData stores the garden model and passes the base its purchase feature and end time.
 * UpdateBoost later re-reads the end time from that stored garden, so SetData must run first.
 * Initialize subscribes to the boosts manager and Dispose unsubscribes, so the two calls must be
 * paired.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal class AutoWateringBoostButtonPresenter : ChefGardenBoostButtonPresenterBase, IChefGardenBoostButtonPresenter
    {
        public AutoWateringBoostButtonPresenter(
            Func<ContainerNode, IAutoWateringBoostButtonComponent> boostButtonFactory,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IOverlayFactory overlayFactory,
            ChefEventAggregator eventAggregator,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            IShowChefGardenEliteAutomaticWateringRulesPopupCommand showEliteAutomaticWateringRulesCommand,
            Chef.Infrastructure.Communication.IChefGardenService gardenService,
            IBoostsManager boostsManager
        ) : base(featuredTriggeringSystem, overlayFactory, gardenService)
        {
            _boostButtonFactory = boostButtonFactory;
            _boostsManager = boostsManager;
            _eventAggregator = eventAggregator;
            _showEliteAutomaticWateringRulesCommand = showEliteAutomaticWateringRulesCommand;
            // The elite facade is resolved once here and then queried on every mode switch and
            // click, rather than its state being copied into a flag.
            _eliteSubscriptionFacade = subscriptionFacadeFactory.Invoke(SubscriptionType.Elite);
        }
        
        public void SetData(Chef.Popup.Garden.Models.ChefGarden garden)
        {
            _garden = garden;
            // Hands the base UpdateData the feature used for buying auto-watering together with
            // the current auto-watering end time.
            UpdateData(garden.Features.OnBuyAutoWatering, garden.Watering.AutoWateringEndTime);
        }

        public void UpdateBoost()
        {
            // Reads the end time from the garden stored by SetData; before SetData has run,
            // _garden is null and this line throws.
            UpdateButtonState(_garden.Watering.AutoWateringEndTime);
        }
        
        public override void Initialize(ControllerBase controller, ContainerNode rootNode)
        {
            base.Initialize(controller, rootNode);
            // Every boost activation reported by the manager arrives in OnBoostActivated, which
            // filters by type.
            _boostsManager.BoostActivated += OnBoostActivated;
        }
        
        public override void Dispose()
        {
            // Without this, the boosts manager keeps a reference to this presenter and would go on
            // calling OnBoostActivated after disposal.
            _boostsManager.BoostActivated -= OnBoostActivated;
            base.Dispose();
        }

        protected override IChefGardenBoostButtonComponent CreateButtonComponent(ContainerNode rootNode)
        {
            // Keeps the auto-watering-typed reference, because ToEliteMode is reached through
            // IAutoWateringBoostButtonComponent rather than the returned base interface.
            _boostButtonComponent = _boostButtonFactory.Invoke(rootNode);
            return _boostButtonComponent;
        }

        protected override void TriggerBoostStartedEvent()
        {
            _eventAggregator.GardenAutomaticWateringBoostStarted.Raise();
        }

        protected override void TriggerBoostFinishedEvent()
        {
            _eventAggregator.GardenAutomaticWateringBoostFinished.Raise();
        }

        protected override void ToActiveMode()
        {
            // With an active elite subscription the button shows the elite state instead of the
            // base active state.
            if(_eliteSubscriptionFacade.IsSubscriptionActive)
                _boostButtonComponent.ToEliteMode();
            else
                base.ToActiveMode();
        }

        protected override Task HandleButtonClickedAsync(IViewContext viewContext)
        {
            // The rules popup needs both conditions: a non-subscriber, or a subscriber without
            // auto-watering enabled, falls through to the base click handling. The popup command
            // runs with the controller's stop token.
            return _eliteSubscriptionFacade.IsSubscriptionActive && _garden.Watering.IsAutoWateringEnabled 
                ? _showEliteAutomaticWateringRulesCommand.ExecuteAsync(viewContext, Controller.StopToken) 
                : base.HandleButtonClickedAsync(viewContext);
        }

        private void OnBoostActivated(BoostModel boost)
        {
            // Only ChefGardenAutoWatering activations count; boosts of any other type are ignored.
            if(boost.Type == BoostType.ChefGardenAutoWatering)
                OnBoostReceived();
        }
        
        private readonly Func<ContainerNode, IAutoWateringBoostButtonComponent> _boostButtonFactory;
        private readonly IBoostsManager _boostsManager;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IShowChefGardenEliteAutomaticWateringRulesPopupCommand _showEliteAutomaticWateringRulesCommand;
        /// <summary>
        /// Assigned only in CreateButtonComponent, so ToActiveMode depends on the base having
        /// created the button first.
        /// </summary>
        private IAutoWateringBoostButtonComponent _boostButtonComponent;
        /// <summary>
        /// Null until SetData; UpdateBoost and the click handler both dereference it.
        /// </summary>
        private Chef.Popup.Garden.Models.ChefGarden _garden;
    }
}
