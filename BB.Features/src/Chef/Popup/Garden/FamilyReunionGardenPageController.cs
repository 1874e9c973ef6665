/*
 * Runs the garden page on top of the shared garden page controller. It tracks which empty spots,
 * or which single planted spot, the player has selected. It opens the seeds menu to pick a seed or
 * confirm a removal, then sends the choice to the garden service under a spinner overlay.
 * Selection changes go out through the chef event aggregator. Every new planting, removal or
 * cancel cancels the base class's repeatable token, which ends the previous seeds-menu wait, and a
 * version counter stops a stale planting wait from clearing a newer selection. After each
 * planting, the tutorial data provider's flags choose the follow-up steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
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
using BB.Features.Chef.Popup.Garden.Header;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Rules;
using BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering;
using BB.Features.Chef.Popup.Garden.Rules.SecretPopup;
using BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;
using Core.Utils;
using Ioc;

namespace BB.Features.Chef.Popup.Garden
{
    internal class FamilyReunionGardenPageController : ChefGardenPageController
    {
        private readonly IChefGardenService _gardenService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefGardenFieldPresenter _fieldPresenter;
        private readonly IFamilyReunionGardenWateringPresenter _wateringPresenter;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IFamilyReunionGardenBoostsPanelPresenter _boostsPanelPresenter;
        /// <summary>
        /// Empty spots chosen for the next planting. Because it is a set, toggling or select-all
        /// never holds a spot twice, and it is emptied as a whole only by UnselectAllEmptySpots.
        /// </summary>
        private readonly HashSet<ChefGardenEmptySpot> _selectedEmptySpots;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;

        /// <summary>
        /// The planted spot whose removal menu is open, or null. A pending removal compares against
        /// it after its wait to tell whether the selection has moved.
        /// </summary>
        private ChefGardenPlantedSpot _selectedPlantedSpot;
        /// <summary>
        /// Set by select-all and passed to PlantSeedsAsync. It is reset after a planting completes
        /// and on cancel.
        /// </summary>
        private bool _isSelectAllSpotsUsed;
        /// <summary>
        /// Incremented by each PlantSpot call. Each call keeps its own copy so that, when it
        /// resumes, it can tell whether it is still the latest request.
        /// </summary>
        private int _plantRequestVersion;

        public FamilyReunionGardenPageController(
            NavigationStack navigationStack,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefGardenService gardenService,
            IOverlayFactory overlayFactory,
            IChefGardenFieldPresenter fieldPresenter,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IFamilyReunionGardenWateringPresenter wateringPresenter,
            ChefEventAggregator eventAggregator,
            IChefGardenSeedsMenuPresenter chefGardenSeedsMenuPresenter,
            IFamilyReunionGardenBoostsPanelPresenter boostsPanelPresenter,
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
            IChefTutorialStepsHolder tutorialStepsHolder,
            ICreateControllerCommand createControllerCommand,
            IChefGardenTutorialDataProvider tutorialDataProvider) : base(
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
            _fieldPresenter = fieldPresenter;
            _wateringPresenter = wateringPresenter;
            _eventAggregator = eventAggregator;
            _boostsPanelPresenter = boostsPanelPresenter;
            _createControllerCommand = createControllerCommand;
            _tutorialDataProvider = tutorialDataProvider;
            _selectedEmptySpots = new HashSet<ChefGardenEmptySpot>();
        }

        /// <summary>
        /// The boost-started flow needs both the base condition and the tutorial provider's flag.
        /// </summary>
        protected override bool ShouldShowAutoWateringBoostStartedFlow =>
            base.ShouldShowAutoWateringBoostStartedFlow && _tutorialDataProvider.ShouldShowAutoWateringRulesOnStart;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Runs after base initialization and attaches a header controller, bound to this
            // garden, under the page content.
            _createControllerCommand.CreateAndAddController<ChefGardenHeaderController, ChefGarden>(
                this,
                Garden,
                null,
                null,
                Page.Content
            );

            // The provider gets the garden once here. Its flags then decide the steps in
            // GetGardenTutorialPlantFlow.
            _tutorialDataProvider.Initialize(Garden);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // These handlers are removed in OnStop, so a start/stop pair leaves no duplicate
            // subscription behind.
            _eventAggregator.SelectAllEmptySpotsRequested.Subscribe(OnSelectAllEmptySpotsRequested);
            _gardenService.IngredientCollected += OnIngredientCollected;
            _gardenService.AllIngredientsCollected += OnIngredientsCollected;
        }

        protected override void OnStop()
        {
            // Unsubscribes before base.OnStop, which reverses the order used in OnStart.
            _eventAggregator.SelectAllEmptySpotsRequested.Unsubscribe(OnSelectAllEmptySpotsRequested);
            _gardenService.IngredientCollected -= OnIngredientCollected;
            _gardenService.AllIngredientsCollected -= OnIngredientsCollected;

            base.OnStop();
        }

        protected override void OnSpotPlantingRequestedByPosition(int spotPosition)
        {
            // The lookup succeeds only for an empty spot; otherwise the request is ignored. Spots
            // that were already selected stay in the set and are planted together with this one.
            if (Garden.Field.TryGetEmptySpotByPosition(spotPosition, out var spot))
            {
                _selectedEmptySpots.Add(spot);
                _eventAggregator.EmptySpotSelected.Raise(spot);

                PlantSpot();
            }
        }

        protected override void OnEmptySpotToggleRequested(ChefGardenEmptySpot spot)
        {
            // Remove returning true means the spot was selected, so this tap deselects it. If that
            // leaves no selection, the open seeds menu is cancelled.
            if (_selectedEmptySpots.Remove(spot))
            {
                _eventAggregator.EmptySpotUnselected.Raise(spot);
                if (!_selectedEmptySpots.Any())
                {
                    CancelCurrentOperationAsync();
                    return;
                }
            }
            else
            {
                _selectedEmptySpots.Add(spot);
                _eventAggregator.EmptySpotSelected.Raise(spot);

                // Without multi-selection, a single tap plants at once. Clearing the planted-spot
                // selection first means a pending removal wait, once PlantSpot cancels it, sees
                // that selection moved and raises PlantedSpotUnselected.
                if (!Garden.Field.IsMultiSelectionAvailable)
                {
                    _selectedPlantedSpot = null;

                    PlantSpot();
                    return;
                }

                // With multi-selection the menu is not opened here. A removal menu still open for
                // a planted spot is closed so that it does not stay open beside the empty-spot
                // selection.
                if (_selectedPlantedSpot != null)
                {
                    CancelCurrentOperationAsync();
                }
            }
        }

        /// <summary>
        /// Callers cannot await this async void method. The using block disposes the spinner even
        /// if PlantSeedsAsync throws, but in that case the selection and the select-all flag stay
        /// set.
        /// </summary>
        protected override async void PlantSpot()
        {
            if (!_selectedEmptySpots.Any())
            {
                return;
            }

            // Cancelling first ends any seeds-menu wait left by an earlier planting or removal,
            // before this request reads the token it will wait on.
            RepeatableCancellationTokenSource.Cancel();
            var repeatableCancellationToken = RepeatableCancellationTokenSource.Token;
            // Example: a first request takes version 1 and waits. A second takes version 2 and
            // cancels the first's token. The first resumes cancelled, sees that 1 is not 2, and
            // leaves the selection to the second request.
            var plantRequestVersion = ++_plantRequestVersion;
            var selectOperationResult = await ChefGardenSeedsMenuPresenter.WaitForSelectSeedAsync(
                repeatableCancellationToken
            );
            // The controller may have been torn down while the menu was open; in that case nothing
            // is touched.
            if (IsControllerDead)
            {
                return;
            }

            // A newer request cancels this token, so a stale result is dropped; the selection
            // is cleared only if no newer planting request has taken it over.
            if (selectOperationResult.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
            {
                if (plantRequestVersion == _plantRequestVersion)
                {
                    UnselectAllEmptySpots();
                }
                return;
            }

            // Planting and hiding the menu run in parallel under the spinner. ToList takes a
            // snapshot of the set before either call starts.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await Task.WhenAll(
                    _gardenService.PlantSeedsAsync(
                        _selectedEmptySpots.ToList(),
                        selectOperationResult.Result.Item1,
                        selectOperationResult.Result.Item2,
                        _isSelectAllSpotsUsed,
                        ViewContext,
                        StopToken
                    ),
                    ChefGardenSeedsMenuPresenter.HideAsync()
                );

                // The selection and the select-all flag are reset only after both tasks finish.
                UnselectAllEmptySpots();
                _isSelectAllSpotsUsed = false;
            }
        }

        /// <summary>
        /// Tapping the selected planted spot again cancels its removal menu. Tapping a different
        /// one moves the selection there and opens a removal menu for it. Being async void, it
        /// returns to callers before the removal happens.
        /// </summary>
        protected override async void OnPlantedSpotToggleRequested(ChefGardenPlantedSpot spot)
        {
            if (spot == _selectedPlantedSpot)
            {
                CancelCurrentOperationAsync();
                return;
            }

            // Picking a planted spot first drops any selected empty spots, so the two kinds of
            // selection are not combined.
            UnselectAllEmptySpots();

            _eventAggregator.PlantedSpotSelected.Raise(spot);
            _selectedPlantedSpot = spot;

            // This ends the previous menu wait, including one for an earlier planted spot. That
            // wait will then find _selectedPlantedSpot pointing at this spot.
            RepeatableCancellationTokenSource.Cancel();
            var repeatableCancellationToken = RepeatableCancellationTokenSource.Token;

            var removeOperationResult =
                await ChefGardenSeedsMenuPresenter.WaitForRemoveSeedAsync(spot, repeatableCancellationToken);
            if (IsControllerDead)
            {
                return;
            }

            // Staleness is judged by identity rather than by a version. If _selectedPlantedSpot is
            // still this spot, the menu closed with no new choice and the spot stays selected. If
            // a cancel cleared it or another spot replaced it, this spot is unselected.
            if (removeOperationResult.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
            {
                if (spot != _selectedPlantedSpot)
                {
                    _eventAggregator.PlantedSpotUnselected.Raise(spot);
                }
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await Task.WhenAll(
                    _gardenService.RemoveSeedAsync(spot, ViewContext, StopToken),
                    ChefGardenSeedsMenuPresenter.HideAsync()
                );

                // Cleared only after the removal and the hide both finish.
                _selectedPlantedSpot = null;
            }
        }

        /// <summary>
        /// Resets both selection fields, cancels the shared token and hides the menu. Any pending
        /// PlantSpot or removal wait then resumes as cancelled and does its own cleanup; a pending
        /// planting clears the empty spots. Callers in this class do not await the returned task.
        /// </summary>
        protected override Task CancelCurrentOperationAsync()
        {
            _isSelectAllSpotsUsed = false;
            _selectedPlantedSpot = null;
            RepeatableCancellationTokenSource.Cancel();

            return ChefGardenSeedsMenuPresenter.HideAsync();
        }

        protected override async Task OnWateredAsync(ChefGardenWateringResult wateringResult, IViewContext viewContext)
        {
            // The base handling is awaited first. The controller may be stopped during it, so the
            // tooltip is shown only if the controller is still alive.
            await base.OnWateredAsync(wateringResult, viewContext);

            if (IsControllerAlive)
            {
                _wateringPresenter.ShowWateringExplanationTooltipIfNeeded();
            }
        }

        protected override Task OnSeedPlantedAsync(ChefGardenPlantedSpot spot, IViewContext viewContext)
        {
            // Runs the base planted handling, then the tutorial steps, tied to StopToken.
            return new Flow(StopToken, "OnSeedPlantedAsyncFlow")
                .WithTask(() => base.OnSeedPlantedAsync(spot, viewContext))
                .WithFlow(GetGardenTutorialPlantFlow(viewContext))
                .Run();
        }

        protected override Task OnSeedsPlantedAsync(ChefGardenPlantedSpot[] spots, IViewContext viewContext)
        {
            return new Flow(StopToken, "OnSeedsPlantedAsyncFlow")
                .WithTask(() => base.OnSeedsPlantedAsync(spots, viewContext))
                .WithFlow(GetGardenTutorialPlantFlow(viewContext))
                .Run();
        }

        /// <summary>
        /// Each flag property is read while this flow is built, before the base planted handler
        /// runs. The animation step is therefore paired with the value read then, not with one read
        /// after the step that sets AutoWateringRulesAfterPlantShown.
        /// </summary>
        private Flow GetGardenTutorialPlantFlow(IViewContext viewContext)
        {
            return new Flow(StopToken, "GardenTutorialPlantFlow")
                .WithTask(
                    () => ShowAutomaticWateringRulesAsync(viewContext),
                    _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant
                )
                .WithVoid(
                    () => _tutorialDataProvider.AutoWateringRulesAfterPlantShown = true,
                    _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant
                )
                .WithVoid(
                    () => _boostsPanelPresenter.UpdateBoostsPanelVisibility(),
                    _tutorialDataProvider.ShouldUpdateBoostAreaOnPlant
                )
                .WithTask(
                    () => _wateringPresenter.PlayAutomaticWateringBoostStartedAnimationAsync(),
                    _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant
                );
        }

        /// <summary>
        /// Marks the coming planting as select-all and adds every empty spot. HashSet.Add is the
        /// Where predicate, so it runs lazily in the loop and only newly added spots raise
        /// EmptySpotSelected. With A, B and C empty and A already selected, events fire for B and
        /// C.
        /// </summary>
        private void OnSelectAllEmptySpotsRequested()
        {
            _isSelectAllSpotsUsed = true;

            foreach (var spot in Garden.Field.EmptySpots.Where(spot => _selectedEmptySpots.Add(spot)))
            {
                _eventAggregator.EmptySpotSelected.Raise(spot);
            }
        }

        private void UnselectAllEmptySpots()
        {
            // Raised before Clear so handlers get the selected spots. The set itself is passed,
            // and it is empty once this method returns.
            _eventAggregator.AllEmptySpotsUnselected.Raise(_selectedEmptySpots);
            _selectedEmptySpots.Clear();
        }

        private void OnIngredientCollected(ChefGardenEmptySpot _)
        {
            // Both collection events show the same tooltip; their spot arguments are not used.
            _fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
        }

        private void OnIngredientsCollected(IEnumerable<ChefGardenSpot> _)
        {
            _fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
        }
    }
}
