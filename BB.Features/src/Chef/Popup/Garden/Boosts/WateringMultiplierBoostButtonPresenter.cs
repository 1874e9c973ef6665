/*
 * Boost button presenter for the watering multiplier. It feeds the garden's double-watering
 * features and the multiplier end time into the base logic, and maps boost start and finish to the
 * event aggregator's watering multiplier events. While initialized it also listens for the event
 * producer's WateringMultiplierReceived and routes it to the base's watering-state refresh.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.External;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal class WateringMultiplierBoostButtonPresenter : ChefGardenBoostButtonPresenterBase,
        IChefGardenBoostButtonPresenter {
        private readonly Func<ContainerNode, IWateringMultiplierBoostButtonComponent> _boostButtonFactory;
        private readonly IChefEventProducer _eventProducer;
        private readonly ChefEventAggregator _eventAggregator;

        /// <summary>
        /// Null until SetData runs, so UpdateBoost requires SetData first.
        /// </summary>
        private ChefGarden _garden;

        public WateringMultiplierBoostButtonPresenter(Func<ContainerNode, IWateringMultiplierBoostButtonComponent> boostButtonFactory, 
            IFeaturedTriggeringSystem featuredTriggeringSystem, IOverlayFactory overlayFactory, 
            IChefEventProducer eventProducer, ChefEventAggregator eventAggregator, IChefGardenService gardenService) : 
            base(featuredTriggeringSystem, overlayFactory, gardenService) {
            _boostButtonFactory = boostButtonFactory;
            _eventProducer = eventProducer;
            _eventAggregator = eventAggregator;
        }

        public void SetData(ChefGarden garden) {
            _garden = garden;
            // Passes both the features and the end time, so this path also replaces the features
            // the click handler triggers.
            UpdateData(garden.Features.OnBuyDoubleWatering, garden.Watering.WateringMultiplierEndTime);
        }
        
        public void UpdateBoost() {
            // Re-checks the stored garden's end time without touching the features. If the end
            // time has passed while the boost was active, the base switches to inactive and raises
            // the finish event.
            UpdateButtonState(_garden.Watering.WateringMultiplierEndTime);
        }

        public override void Initialize(ControllerBase controller, ContainerNode rootNode) {
            base.Initialize(controller, rootNode);
            // Subscribed after base initialization, because the refresh it triggers uses the
            // controller set there.
            _eventProducer.WateringMultiplierReceived += OnBoostReceived;
        }

        public override void Dispose() {
            // Removed before the base tears down its component and countdown.
            _eventProducer.WateringMultiplierReceived -= OnBoostReceived;
            base.Dispose();
        }

        protected override IChefGardenBoostButtonComponent CreateButtonComponent(ContainerNode rootNode) {
            return _boostButtonFactory(rootNode);
        }
        
        protected override void TriggerBoostStartedEvent() {
            _eventAggregator.GardenWateringMultiplierBoostStarted.Raise();
        }
        
        protected override void TriggerBoostFinishedEvent() {
            _eventAggregator.GardenWateringMultiplierBoostFinished.Raise();
        }
    }
}
