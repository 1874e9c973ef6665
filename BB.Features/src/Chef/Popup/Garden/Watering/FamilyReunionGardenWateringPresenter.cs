/*
 * Extends the garden watering presenter with tutorial tooltips driven by the shared tutorial data
 * provider. Initialize creates the tutorial component from the container node, after which the
 * tooltip methods can run. Dispose disposes the component after the base. Every watering state
 * update re-checks the first and second watering ready tooltips. The explanation tooltip is
 * decided only in ShowWateringExplanationTooltipIfNeeded and is not re-checked by
 * UpdateWateringState.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering
{
    internal class FamilyReunionGardenWateringPresenter : ChefGardenWateringPresenter, IFamilyReunionGardenWateringPresenter
    {
        private readonly Func<ContainerNode, IChefGardenWateringTutorialComponent> _tutorialComponentFactory;
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;

        /// <summary>
        /// Null until Initialize runs; every tooltip method and Dispose use it.
        /// </summary>
        private IChefGardenWateringTutorialComponent _tutorialComponent;

        public FamilyReunionGardenWateringPresenter(
            Func<ContainerNode, IChefGardenWateringComponent> componentFactory,
            Func<ContainerNode, IChefGardenWateringTutorialComponent> tutorialComponentFactory,
            IChefGardenService chefGardenService,
            IOverlayFactory overlayFactory,
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefGardenWateringPromoPresenter promoPresenter,
            IChefGardenWateringTutorialViewInformer viewInformer,
            IChefGardenTutorialDataProvider tutorialDataProvider) :
            base(componentFactory, chefGardenService, overlayFactory, chefSession, eventAggregator, promoPresenter, viewInformer)
        {
            _tutorialComponentFactory = tutorialComponentFactory;
            _tutorialDataProvider = tutorialDataProvider;
        }

        public override void Initialize(ControllerBase controller, ContainerNode containerNode)
        {
            base.Initialize(controller, containerNode);
            _tutorialComponent = _tutorialComponentFactory(containerNode);
        }

        public override void ShowWateringReadyTooltipIfNeeded()
        {
            // The two ready tooltips are decided independently, so both can be visible at once,
            // and each is hidden when its flag is false.
            ShowFirstWateringTooltipIfNeeded();
            ShowSecondWateringTooltipIfNeeded();
        }

        public void ShowWateringExplanationTooltipIfNeeded()
        {
            // The auto-watering explanation takes precedence; when neither flag is set, nothing is
            // hidden.
            if (_tutorialDataProvider.ShouldShowAutoWateringExplanationTooltip)
            {
                _tutorialComponent.ShowAutoWateringExplanationTooltip();
                return;
            }

            if (_tutorialDataProvider.ShouldShowWateringExplanationTooltip)
            {
                _tutorialComponent.ShowWateringExplanationTooltip();
            }
        }

        public override void UpdateWateringState()
        {
            base.UpdateWateringState();
            // Runs after the base update, so the tooltip check follows whatever state that update
            // left.
            ShowWateringReadyTooltipIfNeeded();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Base disposal comes first here, the reverse of the field presenter's order.
            _tutorialComponent.Dispose();
        }

        private void ShowFirstWateringTooltipIfNeeded()
        {
            if (_tutorialDataProvider.ShouldShowFirstWateringTooltip)
            {
                _tutorialComponent.ShowFirstWateringReadyTooltip();
                return;
            }

            // Hiding on a false flag removes a tooltip left over from an earlier state.
            _tutorialComponent.HideFirstWateringReadyTooltip();
        }

        private void ShowSecondWateringTooltipIfNeeded()
        {
            if (_tutorialDataProvider.ShouldShowSecondWateringTooltip)
            {
                _tutorialComponent.ShowSecondWateringReadyTooltip();
                return;
            }

            _tutorialComponent.HideSecondWateringReadyTooltip();
        }
    }
}
