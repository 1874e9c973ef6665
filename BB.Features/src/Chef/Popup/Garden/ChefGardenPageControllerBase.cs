/*
 * Runs the garden page of the chef popup: OnInitialize builds the page, its presenters and a
 * header controller, and OnStart runs a locked start-up flow before subscribing to aggregator and
 * garden service events, which OnStop removes again. Player input flows through shared selection
 * state (a set of selected empty spots, one selected planted spot and a select-all flag) and waits
 * on the seeds menu with a repeatable cancellation token, so a newer action cancels an older menu
 * wait. Garden service events write their results into the shared ChefGarden model first, then
 * refresh presenters under a locked view context with an invisible overlay. Subclasses supply
 * WaterAsync, which the watering-result path awaits to animate changed spots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Controllers;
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
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;
using Core;
using Core.Utils;
using ContentSystem;
using Ioc;

namespace BB.Features.Chef.Popup.Garden
{
	/// <summary>
	/// Abstract base for garden page controllers. The only member a subclass must supply is
	/// WaterAsync. The rest of the page's life cycle, selection handling and event wiring lives
	/// here.
	/// </summary>
	internal abstract class ChefGardenPageControllerBase : ChefPageControllerBase
	{
		private readonly IUiFactory _uiFactory;
		private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
		private readonly ChefSession _chefSession;
		private readonly IChefGardenService _gardenService;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IChefGardenFieldPresenter _fieldPresenter;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IChefGardenWateringPresenter _wateringPresenter;
		private readonly ChefEventAggregator _eventAggregator;
		private readonly IChefGardenBoostsPanelPresenter _boostsPanelPresenter;
		private readonly IShowChefGardenWateringMultiplierRulesPopupCommand _showWateringMultiplierRulesCommand;
		private readonly IShowChefGardenAutomaticWateringRulesPopupCommand _showAutomaticWateringRulesCommand;
		private readonly IShowChefGardenEliteAutomaticWateringRulesPopupCommand _showEliteAutomaticWateringRulesCommand;
		private readonly IShowChefGardenRulesPopupCommand _showChefGardenRulesPopupCommand;
		private readonly IShowGardenSecretPopupCommand _showSecretPopupCommand;
		private readonly IChefNavigationService _navigationService;
		private readonly ISubscriptionFacade _eliteSubscriptionFacade;
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IChefPantryButtonPresenter _pantryButtonPresenter;
		private readonly ChefGarden _garden;
		private readonly IDynamicEffectsService _dynamicEffectsService;
		private readonly IShowGardenCloseConfirmationPopupCommand _showGardenCloseConfirmationPopupCommand;
		private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
		/// <summary>
		/// Empty spots chosen for the next planting. A HashSet keeps each spot at most once across
		/// taps and select-all. It is emptied by UnselectAllEmptySpots after planting, or when a
		/// planting wait ends cancelled.
		/// </summary>
		private readonly HashSet<ChefGardenEmptySpot> _selectedEmptySpots;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;

		/// <summary>
		/// Created from StopToken in OnStart. Each menu wait calls Cancel and then takes Token, so
		/// a wait started earlier sees its token cancelled as soon as a newer action begins.
		/// </summary>
		private RepeatableLinkedCancellationTokenSource _repeatableCancellationTokenSource;
		private IChefGardenPage _page;
		/// <summary>
		/// The planted spot whose remove menu is open. It is compared by reference, so a second tap
		/// on the same spot closes the menu.
		/// </summary>
		private ChefGardenPlantedSpot _selectedPlantedSpot;
		/// <summary>
		/// Set by select-all and passed on to PlantSeedsAsync. It is reset after planting and in
		/// CancelCurrentOperationAsync.
		/// </summary>
		private bool _isSelectAllSpotsUsed;
		/// <summary>
		/// Incremented by each PlantSpot call. A cancelled call clears the selection only if its
		/// captured number is still the latest. Example: call 1 takes 1, call 2 takes 2 and cancels
		/// call 1's wait; call 1 then sees 1 != 2 and leaves the spots that call 2 is about to
		/// plant.
		/// </summary>
		private int _plantRequestVersion;
		/// <summary>
		/// All three must hold: the rules ask for the automatic-watering rules, auto-watering is
		/// enabled, and the tutorial data provider asks for them on start. It is read once, while
		/// OnStart builds its flow.
		/// </summary>
		private bool ShouldShowAutoWateringBoostStartedFlow => _garden.Rules.ShouldShowAutomaticWateringRules && _garden.Watering.IsAutoWateringEnabled && _tutorialDataProvider.ShouldShowAutoWateringRulesOnStart;
		public override IChefPage Page => _page;
		private readonly IChefGardenSeedsMenuPresenter _chefGardenSeedsMenuPresenter;

		/// <summary>
		/// Only stores dependencies; no view work happens until OnInitialize. The garden model
		/// comes from the page parameters.
		/// </summary>
		protected ChefGardenPageControllerBase(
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
			IChefTutorialStepsHolder tutorialStepsHolder,
			ICreateControllerCommand createControllerCommand,
			IChefGardenTutorialDataProvider tutorialDataProvider,
			IChefNavigationHolder navigationHolder) : base(navigationStack, navigationHolder)
		{
			_uiFactory = uiFactory;
			_chefResourcesPathResolver = chefResourcesPathResolver;
			_chefSession = chefSession;
			_gardenService = gardenService;
			_overlayFactory = overlayFactory;
			_fieldPresenter = fieldPresenter;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_wateringPresenter = wateringPresenter;
			_eventAggregator = eventAggregator;
			_chefGardenSeedsMenuPresenter = chefGardenSeedsMenuPresenter;
			_boostsPanelPresenter = boostsPanelPresenter;
			_showWateringMultiplierRulesCommand = showWateringMultiplierRulesCommand;
			_showAutomaticWateringRulesCommand = showAutomaticWateringRulesCommand;
			_showEliteAutomaticWateringRulesCommand = showEliteAutomaticWateringRulesCommand;
			_showChefGardenRulesPopupCommand = showChefGardenRulesPopupCommand;
			_showSecretPopupCommand = showSecretPopupCommand;
			_navigationService = navigationService;
			// Resolved once for the Elite type. Its IsSubscriptionActive is read anew at each
			// ShowAutomaticWateringRulesAsync call.
			_eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
			_chefAnalytics = chefAnalytics;
			_pantryButtonPresenter = pantryButtonPresenter;
			// Model shared by all the handlers below: watering, planting and removal results are
			// written into it before any presenter is refreshed.
			_garden = parameters.Garden;
			_dynamicEffectsService = dynamicEffectsService;
			_showGardenCloseConfirmationPopupCommand = showGardenCloseConfirmationPopupCommand;
			_tutorialStepsHolder = tutorialStepsHolder;
			_createControllerCommand = createControllerCommand;
			_tutorialDataProvider = tutorialDataProvider;
			_selectedEmptySpots = new HashSet<ChefGardenEmptySpot>();
		}

		/// <summary>
		/// Must run before OnStart. It creates _page, which every later step uses, and it
		/// initializes the presenters on the page content, because OnStart only calls SetData on
		/// them.
		/// </summary>
		protected override void OnInitialize()
		{
			// The page content path depends on the session id, so each chef session can load its
			// own garden page asset.
			var pageContentFullName = _chefResourcesPathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Garden);
			_page = _uiFactory.Create<IChefGardenPage>(pageContentFullName);

			SetViewContext(ViewContext.CreateChild());

			_fieldPresenter.Initialize(this, _page.Content);
			_wateringPresenter.Initialize(this, _page.Content);
			_chefGardenSeedsMenuPresenter.Initialize(this, _page.Content);
			_boostsPanelPresenter.Initialize(this, _page.Content);
			// Initialized with the garden here because OnStart reads
			// ShouldShowAutoWateringRulesOnStart while building its flow.
			_tutorialDataProvider.Initialize(_garden);
			_createControllerCommand.CreateAndAddController<ChefGardenHeaderController, ChefGarden>(this, _garden, canvas: Page.Content);
			// Effects are activated with the folder that holds the page content, taken from the
			// same path the page was created from.
			_dynamicEffectsService.ActivateDynamicEffects(_page.Content, ContentSystem.PathUtils.GetFolderPath(pageContentFullName));
		}

		/// <summary>
		/// Subclass hook awaited by OnWateredAsync after the changed spots are written into the
		/// model. It receives the view context that the caller already holds locked.
		/// </summary>
		protected abstract Task WaterAsync(IViewContext viewContext);

		/// <summary>
		/// Start-up runs as one StopToken-bound flow under a view context lock and an invisible
		/// overlay, with its steps in order. Event handlers are attached only after the flow ends,
		/// so events raised during start-up animations are not handled by this controller.
		/// </summary>
		protected override async void OnStart()
		{
			base.OnStart();

			// Must exist before the handlers below are attached, since PlantSpot,
			// OnPlantedSpotToggleRequested and CancelCurrentOperationAsync all call Cancel on it.
			_repeatableCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
		
			// The lock is held for the whole flow, so other locked handlers cannot interleave with
			// start-up popups and animations.
			using (IViewContext lockedViewContext = await ViewContext.LockAsync())
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				// Every condition argument is evaluated while the chain is built, before Run, so
				// it reflects garden state at start. The secret spot animation and the secret
				// popup share one condition. The boosters tooltip is skipped while tutorial steps
				// are pending.
				await new Flow(StopToken, "Garden Flow")
					.WithVoid(() =>
					{
						_wateringPresenter.SetData(_garden);
					})
					.WithVoid(() =>
					{
						_chefGardenSeedsMenuPresenter.SetData(_garden);
					})
					.WithVoid(() =>
					{
						_boostsPanelPresenter.SetData(_garden);
					})
					.WithVoid(InitializePantryButtonPresenter)
					.WithTask(() => _fieldPresenter.SetupFieldAsync(_garden, lockedViewContext, StopToken))
					.WithTask(() => TriggerFeaturesAsync(_garden.Features.OnOpen))
					.WithTask(() => RunWateringMultiplierBoostStartedFlowAsync(lockedViewContext), _garden.Rules.ShouldShowWateringMultiplierRules && _garden.Watering.IsWateringMultiplierEnabled)
					.WithTask(() => RunAutomaticWateringBoostStartedFlowAsync(lockedViewContext), ShouldShowAutoWateringBoostStartedFlow)
					.WithTask(_fieldPresenter.PlaySecretSpotsAppearingAsync, _garden.Rules.ShouldShowSecretSetUnlockedPopup)
					.WithTask(() => ShowSecretPopupAsync(lockedViewContext), _garden.Rules.ShouldShowSecretSetUnlockedPopup)
					.WithTask(() => _fieldPresenter.ShowJustUnlockedSpotsAsync())
					.WithVoid(ShowBoostersTooltip, _garden.Rules.ShouldShowBoosterInfoTooltip && !_tutorialStepsHolder.HasSteps)
					.WithVoid(ShowTutorialTooltipsIfNeeded)
					.Run();
			}
			
			// Handlers are removed only in OnStop, so they are added only while the controller is
			// still alive after the awaited flow.
			if (IsControllerDead)
			{
				return;
			}

			_page.BackButtonClicked += OnBackButtonClicked;
			_page.InfoButtonClicked += OnInfoButtonClicked;
			
			_eventAggregator.GardenWateringMultiplierBoostStarted.Subscribe(OnWateringMultiplierBoostStarted);
			_eventAggregator.GardenWateringMultiplierBoostFinished.Subscribe(OnWateringMultiplierBoostFinished);
			_eventAggregator.GardenAutomaticWateringBoostStarted.Subscribe(OnAutomaticWateringBoostStarted);
			_eventAggregator.GardenAutomaticWateringBoostFinished.Subscribe(OnAutomaticWateringBoostFinished);
			_eventAggregator.SpotPlantingRequested.Subscribe(OnSpotPlantingRequested);
			_eventAggregator.PlantedSpotToggleRequested.Subscribe(OnPlantedSpotToggleRequested);
			_eventAggregator.EmptySpotToggleRequested.Subscribe(OnEmptySpotToggleRequested);
			_eventAggregator.GardenCollectIngredientRequested.Subscribe(OnGardenCollectIngredientRequested);
			_eventAggregator.LockedSpotClicked.Subscribe(OnLockedSpotClicked);
			_eventAggregator.SelectAllEmptySpotsRequested.Subscribe(OnSelectAllEmptySpotsRequested);

			_gardenService.Watered += OnWatered;
			_gardenService.SeedPlanted += OnSeedPlanted;
			_gardenService.SeedsPlanted += OnSeedsPlanted;
			_gardenService.SeedRemoved += OnSeedRemoved;
			_gardenService.WateringStateChanged += OnWateringStateChanged;
			_gardenService.IngredientCollected += OnIngredientCollected;
			_gardenService.AllIngredientsCollected += OnIngredientsCollected;

			_chefGardenSeedsMenuPresenter.CloseClicked += OnCloseMenuButtonClicked;

			// Raised last, so listeners react only once every handler above is attached.
			_eventAggregator.GardenPageStarted.Raise();
			_eventAggregator.PageReady.Raise(ChefPage.Garden);
		}

		/// <summary>
		/// Mirrors the subscriptions made in OnStart one for one and stops the pantry presenter
		/// started during the start-up flow. base.OnStop runs last.
		/// </summary>
		protected override void OnStop()
		{
			_pantryButtonPresenter.Stop();
			_page.BackButtonClicked -= OnBackButtonClicked;
			_page.InfoButtonClicked -= OnInfoButtonClicked;
			_eventAggregator.GardenWateringMultiplierBoostStarted.Unsubscribe(OnWateringMultiplierBoostStarted);
			_eventAggregator.GardenWateringMultiplierBoostFinished.Unsubscribe(OnWateringMultiplierBoostFinished);
			_eventAggregator.GardenAutomaticWateringBoostStarted.Unsubscribe(OnAutomaticWateringBoostStarted);
			_eventAggregator.GardenAutomaticWateringBoostFinished.Unsubscribe(OnAutomaticWateringBoostFinished);
			_eventAggregator.SpotPlantingRequested.Unsubscribe(OnSpotPlantingRequested);
			_eventAggregator.PlantedSpotToggleRequested.Unsubscribe(OnPlantedSpotToggleRequested);
			_eventAggregator.EmptySpotToggleRequested.Unsubscribe(OnEmptySpotToggleRequested);
			_eventAggregator.GardenCollectIngredientRequested.Unsubscribe(OnGardenCollectIngredientRequested);
			_eventAggregator.LockedSpotClicked.Unsubscribe(OnLockedSpotClicked);
			_eventAggregator.SelectAllEmptySpotsRequested.Unsubscribe(OnSelectAllEmptySpotsRequested);

			_gardenService.Watered -= OnWatered;
			_gardenService.SeedPlanted -= OnSeedPlanted;
			_gardenService.SeedsPlanted -= OnSeedsPlanted;
			_gardenService.SeedRemoved -= OnSeedRemoved;
			_gardenService.WateringStateChanged -= OnWateringStateChanged;
			_gardenService.IngredientCollected -= OnIngredientCollected;
			_gardenService.AllIngredientsCollected -= OnIngredientsCollected;
			
			_chefGardenSeedsMenuPresenter.CloseClicked -= OnCloseMenuButtonClicked;
			base.OnStop();
		}

		/// <summary>
		/// Disposes the presenters and the page created in OnInitialize.
		/// </summary>
		protected override void OnDispose()
		{
			_wateringPresenter.Dispose();
			_chefGardenSeedsMenuPresenter.Dispose();
			_fieldPresenter.Dispose();
			_boostsPanelPresenter.Dispose();
			_page.Dispose();
		}

		/// <summary>
		/// Leaves at once when auto-watering is unavailable or the field has nothing to water.
		/// Otherwise it asks for confirmation: confirming or cancelling the popup navigates back,
		/// and any other outcome (for example completed with false) waters the garden under a
		/// spinner and stays on the page.
		/// </summary>
		protected override async void GetBack()
		{
			if (!_garden.IsAutoWateringAvailable || !_garden.Field.IsWateringAvailable)
			{
				_navigationService.NavigateBack();
				return;
			}

			// The overlay is shown before the lock is awaited, so input is blocked while this
			// waits for other locked work to finish.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			using (IViewContext lockedViewContext = await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}
				
				OperationResult<bool> result = await _showGardenCloseConfirmationPopupCommand.ExecuteAsync(lockedViewContext, StopToken);

				if (IsControllerDead)
				{
					return;
				}

				// && binds tighter than ||, so this reads (completed and true) or cancelled.
				if (result.IsCompleted && result.Result == true || result.IsCancelled)
				{
					_navigationService.NavigateBack();
					return;
				}

				using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
					await _gardenService.WaterAsync(this, StopToken);
			}
		}
		
		/// <summary>
		/// Called at once for a single-selection tap, or later through OnSpotPlantingRequested. It
		/// waits for the seeds menu to return a seed and then plants every selected empty spot with
		/// it. Without a selection it does nothing.
		/// </summary>
		private async void PlantSpot()
		{
			if (!_selectedEmptySpots.Any())
			{
				return;
			}

			// Cancels any older menu wait, whether planting or removal, before this one starts.
			_repeatableCancellationTokenSource.Cancel();
			CancellationToken repeatableCancellationToken = _repeatableCancellationTokenSource.Token;
			int plantRequestVersion = ++_plantRequestVersion;
			IOperationResult<(ChefGardenSeed selectedSeed, bool isWatchBeforePlantingToWatchAd)> selectSeedOperation = await _chefGardenSeedsMenuPresenter.WaitForSelectSeedAsync(repeatableCancellationToken);

			if (IsControllerDead)
			{
				return;
			}

			// Both checks are needed. A newer action may cancel the token without the menu
			// reporting a cancel. Either way the selection is dropped, unless a newer planting
			// request has taken it over.
			if (selectSeedOperation.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
			{
				if (plantRequestVersion == _plantRequestVersion)
				{
					UnselectAllEmptySpots();
				}
				return;
			}

			// Planting and hiding the menu run together under a spinner. ToList passes a snapshot,
			// so clearing the set afterwards does not touch the list given to the service.
			// Selection and the select-all flag are reset only after both tasks finish.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				await Task.WhenAll(
					_gardenService.PlantSeedsAsync(
						this, 
						_selectedEmptySpots.ToList(), 
						selectSeedOperation.Result.selectedSeed, 
						selectSeedOperation.Result.isWatchBeforePlantingToWatchAd, 
						_isSelectAllSpotsUsed,
						StopToken),
					_chefGardenSeedsMenuPresenter.HideAsync());
			
				UnselectAllEmptySpots();
				_isSelectAllSpotsUsed = false;
			}
		}
		
		/// <summary>
		/// Toggles a spot's membership and raises the matching event. Emptying the set closes the
		/// menu. Without multi-selection, a newly added spot is planted at once. With
		/// multi-selection, adding a spot while a planted spot is selected closes its remove menu.
		/// Example: with multi-selection and two spots selected, untapping one leaves the menu
		/// open; untapping the last closes it.
		/// </summary>
		private void OnEmptySpotToggleRequested(ChefGardenEmptySpot spot)
		{
			if (_selectedEmptySpots.Remove(spot))
			{
				_eventAggregator.EmptySpotUnselected.Raise(spot);
				
				if (!_selectedEmptySpots.Any())
				{
					CancelCurrentOperationAsync();
				}
			}
			else
			{
				_selectedEmptySpots.Add(spot);
				_eventAggregator.EmptySpotSelected.Raise(spot);

				if (!_garden.Field.IsMultiSelectionAvailable)
				{
					_selectedPlantedSpot = null;
					PlantSpot();
				}
				else 
				if (_selectedPlantedSpot is not null)
				{
					CancelCurrentOperationAsync();
				}
			}
		}
		
		/// <summary>
		/// A second tap on the selected spot closes the menu. Otherwise the empty-spot selection is
		/// cleared, so only one kind of selection exists at a time, and the remove menu is awaited
		/// for this spot.
		/// </summary>
		private async void OnPlantedSpotToggleRequested(ChefGardenPlantedSpot spot)
		{
			if (ReferenceEquals(spot, _selectedPlantedSpot))
			{
				CancelCurrentOperationAsync();
				return;
			}

			UnselectAllEmptySpots();
			_eventAggregator.PlantedSpotSelected.Raise(spot);
			_selectedPlantedSpot = spot;

			_repeatableCancellationTokenSource.Cancel();
			CancellationToken repeatableCancellationToken = _repeatableCancellationTokenSource.Token;
			IOperationResult removeSeedOperation = await _chefGardenSeedsMenuPresenter.WaitForRemoveSeedAsync(spot, repeatableCancellationToken);

			if (IsControllerDead)
			{
				return;
			}

			// The unselected event is skipped if the spot was selected again meanwhile. Example:
			// tap A, tap B, tap A; if A's first wait resumes after the third tap, A is the current
			// selection again and must stay highlighted.
			if (removeSeedOperation.IsCancelled || repeatableCancellationToken.IsCancellationRequested)
			{
				if (!ReferenceEquals(spot, _selectedPlantedSpot))
				{
					_eventAggregator.PlantedSpotUnselected.Raise(spot);
				}
				return;
			}

			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				await Task.WhenAll(
					_gardenService.RemoveSeedAsync(this, spot, StopToken),
					_chefGardenSeedsMenuPresenter.HideAsync());

				// Cleared only after removal and hiding have both finished.
				_selectedPlantedSpot = null;
			}
		}

		/// <summary>
		/// Resets the select-all flag and the planted selection, cancels the pending menu wait and
		/// hides the menu. Empty spots are cleared only indirectly, by a pending PlantSpot wait
		/// that sees its token cancelled. Only OnInfoButtonClicked awaits the returned task.
		/// </summary>
		private Task CancelCurrentOperationAsync()
		{
			_isSelectAllSpotsUsed = false;
			_selectedPlantedSpot = null;
			_repeatableCancellationTokenSource.Cancel();
			return _chefGardenSeedsMenuPresenter.HideAsync();
		}
		
		private void ShowTutorialTooltipsIfNeeded()
		{
			_fieldPresenter.ShowPlantTooltipIfNeeded();
			_fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
			_wateringPresenter.ShowWateringReadyTooltipIfNeeded();
		}
		
		/// <summary>
		/// Stores the new watering data first. SequenceEqual compares spots pairwise in order with
		/// their default equality, so the same spots in another order count as changed. If nothing
		/// changed, only the watering state is refreshed. Otherwise each spot is updated by id, the
		/// subclass animation runs, and the tooltips follow.
		/// </summary>
		private async Task OnWateredAsync(ChefGardenWateringResult wateringResult, IViewContext viewContext)
		{
			_garden.Watering = wateringResult.Watering;

			if (_garden.Field.Spots.SequenceEqual(wateringResult.Spots))
			{
				_wateringPresenter.UpdateWateringState();
				return;
			}

			wateringResult.Spots.ForEach(s => _garden.Field.UpdateSpot(s.Id, s));
			await WaterAsync(viewContext);

			if (IsControllerDead)
			{
				return;
			}
			
			_wateringPresenter.UpdateWateringState();
			_fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
			_wateringPresenter.ShowWateringExplanationTooltipIfNeeded();
		}
		
		/// <summary>
		/// Watering availability is captured before the model changes so that a flip can be
		/// detected. When it flips while some unlocked spot is still empty and auto-watering is
		/// available, the service recomputes the watering state. In every other case the presenter
		/// refreshes locally. The tutorial plant flow runs last.
		/// </summary>
		private async Task OnSeedPlantedAsync(ChefGardenPlantedSpot spot, IViewContext viewContext)
		{
			bool wasWateringAvailable = _garden.Field.IsWateringAvailable;
			_garden.Field.ChangeSpotToPlanted(spot);
			_wateringPresenter.ShowWateringReadyTooltipIfNeeded();
				
			await _fieldPresenter.PlayPlantingAnimationAsync(spot, viewContext);

			if (IsControllerDead)
			{
				return;
			}
				
			if (wasWateringAvailable != _garden.Field.IsWateringAvailable && !_garden.Field.IsAllUnlockedSpotsPlanted && _garden.IsAutoWateringAvailable)
			{
				_gardenService.UpdateGardenWateringStateAsync(this, StopToken);
			}
			else
			{
				_wateringPresenter.UpdateWateringState();
			}

			await RunGardenTutorialPlantFlowAsync(viewContext);
		}
		
		/// <summary>
		/// Same rules as the single-seed path, but every spot is changed in the model first and the
		/// animations run in parallel. The watering-ready tooltip is shown after the animations,
		/// not before them.
		/// </summary>
		private async Task OnSeedsPlantedAsync(ChefGardenPlantedSpot[] spots, IViewContext viewContext)
		{
			bool wasWateringAvailable = _garden.Field.IsWateringAvailable;

			spots.ForEach(_garden.Field.ChangeSpotToPlanted);
			await Task.WhenAll(spots.Select(spot => _fieldPresenter.PlayPlantingAnimationAsync(spot, viewContext)));
			
			if (IsControllerDead)
			{
				return;
			}

			_wateringPresenter.ShowWateringReadyTooltipIfNeeded();
			
			if (wasWateringAvailable != _garden.Field.IsWateringAvailable && !_garden.Field.IsAllUnlockedSpotsPlanted && _garden.IsAutoWateringAvailable)
			{
				_gardenService.UpdateGardenWateringStateAsync(this, StopToken);
			}
			else
			{
				_wateringPresenter.UpdateWateringState();
			}
			
			await RunGardenTutorialPlantFlowAsync(viewContext);
		}

		/// <summary>
		/// Picks the elite rules popup while the elite subscription is active, and the regular one
		/// otherwise.
		/// </summary>
		private Task ShowAutomaticWateringRulesAsync(IViewContext viewContext)
		{
			return !_eliteSubscriptionFacade.IsSubscriptionActive
				? _showAutomaticWateringRulesCommand.ExecuteAsync(viewContext, StopToken)
				: _showEliteAutomaticWateringRulesCommand.ExecuteAsync(viewContext, StopToken);
		}

		/// <summary>
		/// Shows the rules popup and then plays the boost animation. It stops between the two if
		/// the controller died.
		/// </summary>
		private async Task RunAutomaticWateringBoostStartedFlowAsync(IViewContext viewContext)
		{
			await ShowAutomaticWateringRulesAsync(viewContext);

			if (IsControllerDead)
			{
				return;
			}

			await _wateringPresenter.PlayAutomaticWateringBoostStartedAnimationAsync();
		}
		
		/// <summary>
		/// Initialize, SetupView and Start must run in this order. OnStop stops the presenter
		/// again.
		/// </summary>
		private void InitializePantryButtonPresenter()
		{
			_pantryButtonPresenter.Initialize(this);
			_pantryButtonPresenter.SetupView(_page.Content);
			_pantryButtonPresenter.Start();
		}
		
		/// <summary>
		/// Boost handlers take the view context lock so that their popups and animations never
		/// overlap other locked flows. Liveness is checked after the lock is obtained.
		/// </summary>
		private async void OnWateringMultiplierBoostStarted()
		{
			using (IViewContext lockedViewContext = await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}

				await RunWateringMultiplierBoostStartedFlowAsync(lockedViewContext);
			}
		}
		
		private async void OnWateringMultiplierBoostFinished()
		{
			using (await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}

				await _wateringPresenter.PlayWateringMultiplierBoostFinishedAnimationAsync();
			}
		}
		
		/// <summary>
		/// Requests the auto-watering result only after the start flow has finished and the lock is
		/// released.
		/// </summary>
		private async void OnAutomaticWateringBoostStarted()
		{
			using (IViewContext lockedViewContext = await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}

				await RunAutomaticWateringBoostStartedFlowAsync(lockedViewContext);
			}

			if (IsControllerDead)
			{
				return;
			}

			RequestAutoWateringResult();
		}
		
		private async void OnAutomaticWateringBoostFinished()
		{
			using (await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}

				await _wateringPresenter.PlayAutomaticWateringBoostFinishedAnimationAsync();

				if (IsControllerDead)
				{
					return;
				}

				RequestAutoWateringResult();
			}
		}
		
		/// <summary>
		/// Page events stay blocked for the whole time feature triggering runs.
		/// </summary>
		private async Task TriggerFeaturesAsync(IEnumerable<FeatureModel> features)
		{
			using (_page.BlockEvents())
			{
				await _featuredTriggeringSystem.TriggerAsync(features, this);
			}
		}
		
		private async Task RunWateringMultiplierBoostStartedFlowAsync(IViewContext viewContext)
		{
			await _showWateringMultiplierRulesCommand.ExecuteAsync(viewContext, StopToken);

			if (IsControllerDead)
			{
				return;
			}

			await _wateringPresenter.PlayWateringMultiplierBoostStartedAnimationAsync();
		}
		
		private void ShowBoostersTooltip()
		{
			_boostsPanelPresenter.ShowBoostersTooltip();
		}
		
		/// <summary>
		/// The impression is sent before the popup is shown.
		/// </summary>
		private async Task ShowSecretPopupAsync(IViewContext viewContext)
		{
			_chefAnalytics.SendGardenNewSpotPopupShowedImpression(_chefSession.Id);
			await _showSecretPopupCommand.ExecuteAsync(viewContext, StopToken);
		}

		private void OnBackButtonClicked()
		{
			GetBack();
		}
		
		/// <summary>
		/// Analytics are sent even if the method ends early. Any open seeds menu is closed before
		/// the rules popup opens.
		/// </summary>
		private async void OnInfoButtonClicked()
		{
			_chefAnalytics.SendGardenInfoClicked(_chefSession.Id);
			
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			using (IViewContext lockedViewContext = await ViewContext.LockAsync())
			{
				if (IsControllerDead)
				{
					return;
				}

				await CancelCurrentOperationAsync();

				if (IsControllerDead)
				{
					return;
				}
				
				await _showChefGardenRulesPopupCommand.ExecuteAsync(lockedViewContext, StopToken);
			}
		}

		private void OnSpotPlantingRequested()
		{
			PlantSpot();
		}
		
		/// <summary>
		/// Each garden service handler takes the view context lock and an invisible overlay, then
		/// delegates only while the controller is alive. The using declaration holds the lock until
		/// the method returns.
		/// </summary>
		private async void OnWatered(ChefGardenWateringResult wateringResult)
		{
			using IViewContext lockedViewContext = await ViewContext.LockAsync();
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				if (IsControllerAlive)
				{
					await OnWateredAsync(wateringResult, lockedViewContext);
				}
			}
		}

		private async void OnSeedPlanted(ChefGardenPlantedSpot spot)
		{
			using IViewContext lockedViewContext = await ViewContext.LockAsync();
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				if (IsControllerAlive)
				{
					await OnSeedPlantedAsync(spot, lockedViewContext);
				}
			}
		}
		
		private async void OnSeedsPlanted(ChefGardenPlantedSpot[] spots)
		{
			using IViewContext lockedViewContext = await ViewContext.LockAsync();
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				if (IsControllerAlive)
				{
					await OnSeedsPlantedAsync(spots, lockedViewContext);
				}
			}
		}

		/// <summary>
		/// Only refreshes the watering state when the removal flipped watering availability.
		/// </summary>
		private async void OnSeedRemoved(ChefGardenEmptySpot spot)
		{
			using IViewContext lockedViewContext = await ViewContext.LockAsync();
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				if (IsControllerDead)
				{
					return;
				}

				bool wasWateringAvailable = _garden.Field.IsWateringAvailable;
				_garden.Field.ChangeSpotToEmpty(spot);
				
				await _fieldPresenter.PlayRemovingAnimationAsync(spot, lockedViewContext);

				if (wasWateringAvailable != _garden.Field.IsWateringAvailable && IsControllerAlive)
				{
					_wateringPresenter.UpdateWateringState();
				}
			}
		}
		
		/// <summary>
		/// Stores the watering model, then updates both the boosts panel and the watering state.
		/// </summary>
		private async void OnWateringStateChanged(ChefGardenWatering watering)
		{
			using IViewContext lockedViewContext = await ViewContext.LockAsync();
			using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
			{
				if (IsControllerDead)
				{
					return;
				}
				
				_garden.Watering = watering;
				_boostsPanelPresenter.UpdateBoosts();
				_wateringPresenter.UpdateWateringState();
			}
		}
		
		private async void RequestAutoWateringResult()
		{
			await _gardenService.RequestAutoWateringResultAsync(this, StopToken);
		}

		/// <summary>
		/// Clicking a locked spot, collecting an ingredient and pressing the menu's close button
		/// all end the current selection in the same way.
		/// </summary>
		private void OnLockedSpotClicked()
		{
			CancelCurrentOperationAsync();
		}
		
		private void OnGardenCollectIngredientRequested()
		{
			CancelCurrentOperationAsync();
		}
		
		private void OnCloseMenuButtonClicked()
		{
			CancelCurrentOperationAsync();
		}
		
		/// <summary>
		/// Does not start planting. HashSet.Add returns false for spots already selected, so the
		/// lazy Where lets through only newly added spots. Example: with five empty spots and two
		/// already selected, three EmptySpotSelected events are raised.
		/// </summary>
		private void OnSelectAllEmptySpotsRequested()
		{
			_isSelectAllSpotsUsed = true;
			foreach (ChefGardenEmptySpot spot in _garden.Field.EmptySpots.Where(spot => _selectedEmptySpots.Add(spot)))
			{
				_eventAggregator.EmptySpotSelected.Raise(spot);
			}
		}

		/// <summary>
		/// The set is passed before Clear. Listeners that read it synchronously see the spots, but
		/// a listener that keeps the reference will later find it empty.
		/// </summary>
		private void UnselectAllEmptySpots()
		{
			_eventAggregator.AllEmptySpotsUnselected.Raise(_selectedEmptySpots);
			_selectedEmptySpots.Clear();
		}
		
		/// <summary>
		/// The collected spot is ignored; only the tooltip check runs.
		/// </summary>
		private void OnIngredientCollected(ChefGardenEmptySpot _)
		{
			_fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
		}
		
		private void OnIngredientsCollected(IEnumerable<ChefGardenSpot> _)
		{
			_fieldPresenter.ShowIngredientReadyTooltipIfNeeded();
		}

		/// <summary>
		/// All conditions are read once while the chain is built. Setting
		/// AutoWateringRulesAfterPlantShown in the second step therefore does not cancel the
		/// animation in the fourth step, which shares the same condition.
		/// </summary>
		private Task RunGardenTutorialPlantFlowAsync(IViewContext viewContext)
		{
			return new Flow(StopToken, "GardenTutorialPlantFlow")
				.WithTask(() => ShowAutomaticWateringRulesAsync(viewContext), _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant)
				.WithVoid(() => _tutorialDataProvider.AutoWateringRulesAfterPlantShown = true, _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant)
				.WithVoid(() => _boostsPanelPresenter.UpdateBoostsPanelVisibility(), _tutorialDataProvider.ShouldUpdateBoostAreaOnPlant)
				.WithTask(() => _wateringPresenter.PlayAutomaticWateringBoostStartedAnimationAsync(), _tutorialDataProvider.ShouldShowAutoWateringRulesAfterPlant)
				.Run();
		}
	}
}
