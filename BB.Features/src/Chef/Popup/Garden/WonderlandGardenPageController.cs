/*
 * Runs a garden page where the player plants a seed on one empty spot or removes the seed from one
 * planted spot, through a seeds menu and the garden service. Spot taps arrive through the
 * overridden toggle handlers: an empty spot starts a seed-selection wait in PlantSpot, and a
 * planted spot starts a remove-seed wait. Both waits share the base class's repeatable
 * cancellation source, so any new request or cancel ends the earlier wait. The two selected-spot
 * fields and the version counter then decide which flow clears the selection. A confirmed choice
 * runs the service call and hides the menu together behind a spinner overlay.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Boosts;
using BB.Features.Chef.Popup.Garden.CloseConfirmationPopup;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Rules;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.Chef.Popup.Garden.Rules.SecretPopup;
using BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;

namespace BB.Features.Chef.Popup.Garden
{
    /// <summary>
    /// Garden page variant that holds at most one selected empty spot and one selected planted
    /// spot.
    /// </summary>
    internal class WonderlandGardenPageController : ChefGardenPageController
    {
        private readonly IChefGardenService _gardenService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ChefEventAggregator _eventAggregator;

        /// <summary>
        /// Target of the open plant flow; PlantSpot reads it only after the seed is chosen.
        /// </summary>
        private ChefGardenEmptySpot _selectedEmptySpot;
        private ChefGardenPlantedSpot _selectedPlantedSpot;
        /// <summary>
        /// Counts PlantSpot calls that pass the empty-selection check, so a resumed flow can tell
        /// whether a newer one has started.
        /// </summary>
        private int _plantFlowVersion;

        /// <summary>
        /// Keeps only the garden service, overlay factory and event aggregator; every other
        /// dependency goes only to the base.
        /// </summary>
        public WonderlandGardenPageController(
            NavigationStack navigationStack,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefGardenService gardenService,
            IOverlayFactory overlayFactory,
            IChefGardenFieldPresenter fieldPresenter,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IChefGardenWateringPresenter wateringPresenter,
            ChefEventAggregator eventAggregator,
            IChefGardenSeedsMenuPresenter chefGardenSeedsMenuPresenter,
            IChefGardenBoostsPanelPresenter boostsPanelPresenter,
            IShowChefGardenWateringMultiplierRulesPopupCommand showWateringMultiplierRulesCommand,
            IShowChefGardenAutomaticWateringRulesPopupCommand showAutomaticWateringRulesCommand,
            IShowChefGardenEliteAutomaticWateringRulesPopupCommand showEliteAutomaticWateringRulesCommand,
            IShowChefGardenRulesPopupCommand showChefGardenRulesPopupCommand,
            IShowGardenSecretPopupCommand showSecretPopupCommand,
            IChefNavigationService navigationService,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            IChefAnalytics chefAnalytics,
            IChefPantryButtonPresenter pantryButtonPresenter,
            ChefGardenPageParameters parameters,
            IDynamicEffectsService dynamicEffectsService,
            IShowGardenCloseConfirmationPopupCommand showGardenCloseConfirmationPopupCommand,
            IChefTutorialStepsHolder tutorialStepsHolder) : base(
            navigationStack,
            uiFactory,
            chefResourcesPathResolver,
            chefSession,
            gardenService,
            overlayFactory,
            fieldPresenter,
            featuredTriggeringSystem,
            wateringPresenter,
            eventAggregator,
            chefGardenSeedsMenuPresenter,
            boostsPanelPresenter,
            showWateringMultiplierRulesCommand,
            showAutomaticWateringRulesCommand,
            showEliteAutomaticWateringRulesCommand,
            showChefGardenRulesPopupCommand,
            showSecretPopupCommand,
            navigationService,
            subscriptionFacadeFactory,
            chefAnalytics,
            pantryButtonPresenter,
            parameters,
            dynamicEffectsService,
            showGardenCloseConfirmationPopupCommand,
            tutorialStepsHolder)
        {
            _gardenService = gardenService;
            _overlayFactory = overlayFactory;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// A position with no empty spot is ignored. With spot A selected and B requested, A is
        /// unselected, and the new PlantSpot call bumps the version, so A's cancelled flow returns
        /// without touching B.
        /// </summary>
        protected override void OnSpotPlantingRequestedByPosition(int spotPosition)
        {
            if (Garden.Field.TryGetEmptySpotByPosition(spotPosition, out var spot))
            {
                // Selecting by position unselects any current empty spot before replacing it.
                UnselectCurrentEmptySpot();
                _selectedEmptySpot = spot;
                _eventAggregator.EmptySpotSelected.Raise(spot);
                PlantSpot();
            }
        }

        protected override async void PlantSpot()
        {
            // PlantSpot needs a selected empty spot; with none, it does nothing.
            if (_selectedEmptySpot == null)
            {
                return;
            }

            // Cancels any earlier seeds-menu wait so that only the latest request gets a result.
            RepeatableCancellationTokenSource.Cancel();
            var repeatableCancellationToken = RepeatableCancellationTokenSource.Token;
            // Example: the first call makes the version 1; a second call makes it 2 and cancels
            // the first wait. The first flow resumes, sees 1 != 2 and leaves the selection alone.
            // CancelCurrentOperationAsync does not bump the version, so a flow cancelled that way
            // still clears its spot.
            var plantFlowVersion = ++_plantFlowVersion;

            var selectOperationResult = await ChefGardenSeedsMenuPresenter.WaitForSelectSeedAsync(repeatableCancellationToken);
            // The page may have closed during the wait, so no field or event is touched
            // afterwards.
            if (IsControllerDead)
            {
                return;
            }

            // A cancelled wait clears the empty selection without planting; a replaced one leaves
            // it to the newer flow.
            if (selectOperationResult.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
            {
                if (plantFlowVersion == _plantFlowVersion)
                {
                    UnselectCurrentEmptySpot();
                }
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // The spot is read here rather than before the wait, so a switch made while the
                // menu was open plants on the newer spot. The overlay is disposed when the using
                // block ends, even if an awaited task throws.
                await Task.WhenAll(
                    _gardenService.PlantSeedAsync(
                        _selectedEmptySpot,
                        selectOperationResult.Result.Item1,
                        selectOperationResult.Result.Item2,
                        ViewContext,
                        StopToken),
                    ChefGardenSeedsMenuPresenter.HideAsync()
                );

                // Clears the planted target and raises its unselected event so the field view
                // drops the highlight.
                UnselectCurrentEmptySpot();
            }
        }

        protected override void OnEmptySpotToggleRequested(ChefGardenEmptySpot spot)
        {
            // Tapping the selected empty spot again cancels; the pending plant flow then unselects
            // it.
            if (_selectedEmptySpot == spot)
            {
                // The returned hide task is discarded; the handler does not wait for the menu to
                // close.
                CancelCurrentOperationAsync();
                return;
            }

            // While a plant flow is open, switching spots only changes the target; the open seeds
            // menu is reused and not restarted.
            if (_selectedEmptySpot != null)
            {
                UnselectCurrentEmptySpot();
                _selectedEmptySpot = spot;
            }
            else
            {
                // With no empty spot selected, a planted-spot selection is dropped and a new plant
                // flow starts.
                _selectedPlantedSpot = null;
                _selectedEmptySpot = spot;
                PlantSpot();
            }

            // Raised in both branches; in the else branch PlantSpot has already cancelled the old
            // wait and bumped the version by now, because it runs synchronously up to its first
            // await.
            _eventAggregator.EmptySpotSelected.Raise(spot);
        }

        /// <summary>
        /// Async void, so exceptions are not observed by the caller. The empty-spot selection is
        /// not cleared here: cancelling the source ends an open plant flow, and that flow unselects
        /// its own spot because the version is unchanged.
        /// </summary>
        protected override async void OnPlantedSpotToggleRequested(ChefGardenPlantedSpot spot)
        {
            if (_selectedPlantedSpot == spot)
            {
                CancelCurrentOperationAsync();
                return;
            }

            // The cancel comes before the new selection, so the old flow's check sees the new spot
            // and unselects its own.
            RepeatableCancellationTokenSource.Cancel();
            var repeatableCancellationToken = RepeatableCancellationTokenSource.Token;

            _eventAggregator.PlantedSpotSelected.Raise(spot);
            _selectedPlantedSpot = spot;

            var removeOperationResult = await ChefGardenSeedsMenuPresenter.WaitForRemoveSeedAsync(
                spot,
                repeatableCancellationToken);
            if (IsControllerDead)
            {
                return;
            }

            // A cancel after a second planted-spot tap lands here for the earlier spot, and the
            // token check covers a wait that completed after its token was cancelled.
            if (removeOperationResult.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
            {
                // Tapping the same spot again goes through CancelCurrentOperationAsync, which sets
                // the field to null, so that spot is also unselected here. Only a cancel from the
                // menu itself, with the field still on this spot, keeps the selection.
                if (spot != _selectedPlantedSpot)
                {
                    _eventAggregator.PlantedSpotUnselected.Raise(spot);
                }
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // Removal and hiding run together, and the selection is cleared only after both
                // finish.
                await Task.WhenAll(
                    _gardenService.RemoveSeedAsync(spot, ViewContext, StopToken),
                    ChefGardenSeedsMenuPresenter.HideAsync());

                // Unlike the other variant, this one raises the unselected event after a removal.
                _eventAggregator.PlantedSpotUnselected.Raise(spot);
                _selectedPlantedSpot = null;
            }
        }

        /// <summary>
        /// Shared by both toggle handlers. The planted-spot field is cleared before the cancel so
        /// the resumed remove flow sees a different spot.
        /// </summary>
        protected override Task CancelCurrentOperationAsync()
        {
            // The empty spot is not cleared here; the cancelled plant flow clears it via
            // UnselectCurrentEmptySpot.
            _selectedPlantedSpot = null;
            RepeatableCancellationTokenSource.Cancel();

            return ChefGardenSeedsMenuPresenter.HideAsync();
        }

        /// <summary>
        /// The null check makes repeated calls harmless, and the event is raised before the field
        /// is cleared so listeners receive the spot.
        /// </summary>
        private void UnselectCurrentEmptySpot()
        {
            if (_selectedEmptySpot != null)
            {
                _eventAggregator.EmptySpotUnselected.Raise(_selectedEmptySpot);
                _selectedEmptySpot = null;
            }
        }
    }
}
