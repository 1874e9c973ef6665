/*
 * Builds and drives the view of a garden field. Each spot in the field gets a view that matches
 * its state: locked, empty, planted or ready. Clicks on those views are turned into aggregator
 * events or service calls. Events coming back from the service and the aggregator are answered by
 * swapping spot views with animated actions, flying claimed ingredient rewards to their target,
 * and switching between the collect-all and multi-selection buttons. Initialize has to run before
 * SetupFieldAsync and the playback methods, because they use the components it creates.
 * SetupFieldAsync subscribes the handlers and Dispose removes them. Field, PreviousSpots and the
 * selected-spot count are shared by every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.CollectAllButton;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
  /// <summary>
  /// Subclasses supply WaterAsync and may extend Initialize and Dispose; everything else about
  /// building spot views and reacting to garden events is handled here.
  /// </summary>
  internal abstract class ChefGardenFieldPresenterBase : IChefGardenFieldPresenter
  {
    private readonly Func<ContainerNode, IChefGardenComponent> _componentFactory;
    private readonly Func<ContainerNode, IChefGardenFlyingIngredientComponent> _flyingIngredientComponentFactory;
    private readonly ChefEventAggregator _eventAggregator;
    private readonly IShowChefGardenLockedItemTooltipCommand _showLockedItemTooltipCommand;
    private readonly IChefImpressionService _impressionService;
    private readonly IChefImpressionFactory _impressionFactory;
    private readonly IChefGardenService _chefGardenService;
    private readonly IOverlayFactory _overlayFactory;
    private readonly IRewardsManager _rewardsManager;
    private readonly ChefSession _chefSession;
    private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
    private readonly Func<ContainerNode, IChefGardenCollectAllButtonComponent> _collectAllComponentFactory;
    private readonly Func<ContainerNode, IChefGardenFlyingAllIngredientsComponent> _flyingAllIngredientsComponentFactory;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IChefTipHolder _chefTipHolder;
    private readonly Func<ContainerNode, IChefGardenFieldTutorialComponent> _tutorialComponentFactory;
    private readonly Func<ContainerNode, IChefMultiSelectionButtonsComponent> _multiSelectionButtonsComponentFactory;
    private readonly IChefAnalytics _chefAnalytics;
    private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;

    /// <summary>
    /// Number of empty spots currently selected. Each select event adds one, each unselect event
    /// subtracts one, and the all-unselected event sets it to 0. UpdateButtons reads it to choose
    /// which buttons are visible.
    /// </summary>
    private int _selectedSpotsCount;
    private IChefGardenFlyingAllIngredientsComponent _flyingAllIngredientsComponent;
    private IChefGardenFieldTutorialComponent _tutorialComponent;
    private IChefMultiSelectionButtonsComponent _multiSelectionButtonsComponent;
    private IChefGardenCollectAllButtonComponent _collectAllButtonComponent;
    private IChefGardenFlyingIngredientComponent _flyingIngredientComponent;
    /// <summary>
    /// Root node given to Initialize. Its frame pulse runs every spot switch action, and it is the
    /// parent passed when the tips controller is created.
    /// </summary>
    protected ContainerNode Canvas;
    protected readonly IChefGardenSpotsViewFactory SpotsViewFactory;

    public abstract Task WaterAsync(IViewContext viewContext);

    protected ChefGardenFieldPresenterBase(
      Func<ContainerNode, IChefGardenComponent> componentFactory,
      Func<ContainerNode, IChefGardenFlyingIngredientComponent> collectIngredientComponentFactory,
      Func<ContainerNode, IChefGardenFieldTutorialComponent> tutorialComponentFactory,
      IChefGardenSpotsViewFactory spotsViewFactory,
      ChefEventAggregator eventAggregator,
      IChefGardenService chefGardenService,
      IOverlayFactory overlayFactory,
      IRewardsManager rewardsManager,
      IShowChefGardenLockedItemTooltipCommand showLockedItemTooltipCommand,
      IChefImpressionService impressionService,
      IChefImpressionFactory impressionFactory,
      ChefSession chefSession,
      IChefTutorialStepsHolder tutorialStepsHolder,
      Func<ContainerNode, IChefGardenCollectAllButtonComponent> collectAllComponentFactory,
      Func<ContainerNode, IChefGardenFlyingAllIngredientsComponent> flyingAllIngredientsComponentFactory,
      ICreateControllerCommand createControllerCommand,
      IChefTipHolder chefTipHolder,
      Func<ContainerNode, IChefMultiSelectionButtonsComponent> multiSelectionButtonsComponentFactory,
      IChefAnalytics chefAnalytics,
      IChefGardenTutorialDataProvider tutorialDataProvider)
    {
      _componentFactory = componentFactory;
      _flyingIngredientComponentFactory = collectIngredientComponentFactory;
      SpotsViewFactory = spotsViewFactory;
      _eventAggregator = eventAggregator;
      _chefGardenService = chefGardenService;
      _overlayFactory = overlayFactory;
      _rewardsManager = rewardsManager;
      _showLockedItemTooltipCommand = showLockedItemTooltipCommand;
      _impressionService = impressionService;
      _impressionFactory = impressionFactory;
      _chefSession = chefSession;
      _tutorialStepsHolder = tutorialStepsHolder;
      _collectAllComponentFactory = collectAllComponentFactory;
      _flyingAllIngredientsComponentFactory = flyingAllIngredientsComponentFactory;
      _chefTipHolder = chefTipHolder;
      _createControllerCommand = createControllerCommand;
      _tutorialComponentFactory = tutorialComponentFactory;
      _multiSelectionButtonsComponentFactory = multiSelectionButtonsComponentFactory;
      _chefAnalytics = chefAnalytics;
      _tutorialDataProvider = tutorialDataProvider;
    }

    protected ControllerBase Controller { get; private set; }
    protected ChefGarden Garden { get; private set; }
    protected ChefGardenField Field { get; private set; }
    protected IChefGardenComponent Component { get; private set; }
    /// <summary>
    /// The Field.Spots value stored before each change. OnAllIngredientsCollected finds the spots
    /// that were ready here and keeps only those, so it must be read before it is reassigned.
    /// </summary>
    protected IEnumerable<ChefGardenSpot> PreviousSpots { get; set; }

    /// <summary>
    /// Creates every component from the same root node and stores the controller. SetupFieldAsync
    /// and the animation methods dereference these without null checks, so this must be called
    /// first.
    /// </summary>
    public virtual void Initialize(ControllerBase controller, ContainerNode rootNode)
    {
      Controller = controller;
      Component = _componentFactory.Invoke(rootNode);
      _flyingIngredientComponent = _flyingIngredientComponentFactory.Invoke(rootNode);
      Canvas = rootNode;
      _collectAllButtonComponent = _collectAllComponentFactory.Invoke(rootNode);
      _flyingAllIngredientsComponent = _flyingAllIngredientsComponentFactory.Invoke(rootNode);
      _multiSelectionButtonsComponent = _multiSelectionButtonsComponentFactory.Invoke(rootNode);
      _tutorialComponent = _tutorialComponentFactory.Invoke(rootNode);
    }

    public async Task SetupFieldAsync(ChefGarden garden, IViewContext viewContext, CancellationToken token)
    {
      Garden = garden;
      Field = garden.Field;
      // The field size is set here only when the secret-set unlocked popup is not going to be
      // shown.
      if (!garden.Rules.ShouldShowSecretSetUnlockedPopup)
        Component.SetFieldSize(Field.Spots);
      PreviousSpots = Field.Spots;
      // This handler is attached before any view is created. The other subscriptions below come
      // after the cancellation checks, so a cancelled setup leaves them unattached. Dispose still
      // removes all of them.
      _chefGardenService.IngredientCollected += OnIngredientCollected;
      _multiSelectionButtonsComponent.SelectAllButtonClicked += OnSelectAllButtonClicked;
      _multiSelectionButtonsComponent.DoneButtonClicked += OnDoneButtonClicked;

      // Each just-unlocked spot first gets a locked view placed at its position as the starting
      // look for the unlock animation. These views are created concurrently.
      await Task.WhenAll(Field.JustUnlockedSpots.Select(s => PrepareSpotUnlockAnimationViewAsync(s, viewContext, token)));

      if (token.IsCancellationRequested)
        return;

      // A view is created for every spot concurrently. Each view is added to Component when its
      // own creation finishes, so views are added in completion order, not spot order.
      await Task.WhenAll(Field.Spots.Select(s => CreateAndAddSpotViewAsync(s, viewContext, token)));

      if (token.IsCancellationRequested)
        return;

      _chefGardenService.AllIngredientsCollected += OnAllIngredientsCollected;

      _collectAllButtonComponent.CollectAllClicked += OnCollectAllButtonClicked;
      _eventAggregator.EmptySpotSelected.Subscribe(OnEmptySpotSelected);
      _eventAggregator.EmptySpotUnselected.Subscribe(OnEmptySpotUnselected);
      _eventAggregator.AllEmptySpotsUnselected.Subscribe(OnAllEmptySpotsUnselected);
      _eventAggregator.PlantedSpotSelected.Subscribe(OnPlantedSpotSelected);
      _eventAggregator.PlantedSpotUnselected.Subscribe(OnPlantedSpotUnselected);
      // Sets the initial button state. With no selection yet, this shows collect-all only if the
      // field allows it.
      UpdateButtons();
    }

    public Task PlaySecretSpotsAppearingAsync() => Component.PlaySecretSpotsAppearingAsync();

    /// <summary>
    /// The impression is started but not awaited. It is sent only when the field has just-unlocked
    /// spots and the controller has not stopped during the reveal.
    /// </summary>
    public async Task ShowJustUnlockedSpotsAsync()
    {
      await Component.ShowJustUnlockedSpotsAsync();

      if (Controller.StopToken.IsCancellationRequested)
        return;

      if (Field.JustUnlockedSpots.Any())
        _impressionService.SendImpressionAsync(_impressionFactory.CreateGardenJustUnlockedSpotsShowedImpression(), Controller.StopToken);
    }

    /// <summary>
    /// The button components are null-checked because Initialize may not have run. Spot-view click
    /// handlers are not removed here; each view removes its own handler through the disposable
    /// attached in the Setup*SpotView methods.
    /// </summary>
    public virtual void Dispose()
    {
      if (_multiSelectionButtonsComponent != null)
      {
        _multiSelectionButtonsComponent.SelectAllButtonClicked -= OnSelectAllButtonClicked;
        _multiSelectionButtonsComponent.DoneButtonClicked -= OnDoneButtonClicked;
      }

      if (_collectAllButtonComponent != null)
      {
        _collectAllButtonComponent.CollectAllClicked -= OnCollectAllButtonClicked;
      }

      _chefGardenService.IngredientCollected -= OnIngredientCollected;
      _chefGardenService.AllIngredientsCollected -= OnAllIngredientsCollected;
      _eventAggregator.EmptySpotSelected.Unsubscribe(OnEmptySpotSelected);
      _eventAggregator.EmptySpotUnselected.Unsubscribe(OnEmptySpotUnselected);
      _eventAggregator.AllEmptySpotsUnselected.Unsubscribe(OnAllEmptySpotsUnselected);
      _eventAggregator.PlantedSpotSelected.Unsubscribe(OnPlantedSpotSelected);
      _eventAggregator.PlantedSpotUnselected.Unsubscribe(OnPlantedSpotUnselected);
      Component.DisposeIfNotNull();
      _tutorialComponent.DisposeIfNotNull();
    }

    /// <summary>
    /// Exactly one of show or hide is called, so the ingredient-ready tooltip always matches the
    /// provider's current flag.
    /// </summary>
    public void ShowIngredientReadyTooltipIfNeeded()
    {
      if (_tutorialDataProvider.ShouldShowIngredientReadyTooltip)
        _tutorialComponent.ShowIngredientReadyTooltip();
      else
        _tutorialComponent.HideIngredientReadyTooltip();
    }

    /// <summary>
    /// The first-plant tooltip takes precedence over the plant-again one. When neither flag is set,
    /// nothing is shown and nothing is hidden.
    /// </summary>
    public void ShowPlantTooltipIfNeeded()
    {
      if (_tutorialDataProvider.ShouldShowFirstPlantTooltip)
      {
        _tutorialComponent.ShowPlantFirstSeedTooltip();
        return;
      }

      if (_tutorialDataProvider.ShouldShowPlantAgainTooltip)
      {
        _tutorialComponent.ShowPlantAgainTooltip();
        return;
      }
    }

    /// <summary>
    /// Stores the current spots, builds a planted view for the spot and asks Component for the
    /// plant transition. If creation was cancelled, a zero-length action comes back and the stop
    /// check returns before it runs.
    /// </summary>
    public async Task PlayPlantingAnimationAsync(ChefGardenPlantedSpot spot, IViewContext viewContext)
    {
      PreviousSpots = Field.Spots;
      var plantAction =
        await GetSwitchSpotViewActionAsync(spot,
          (vc, t) => SpotsViewFactory.CreatePlantedSpotAsync(spot, vc, t),
          SetupPlantedSpotView,
          Component.GetPlantAction,
          viewContext,
          Controller.StopToken);

      if (Controller.StopToken.IsCancellationRequested)
        return;

      await plantAction.StartActionAsync(Canvas.GetFramePulse());
    }

    /// <summary>
    /// Same flow as planting, but with an empty view and the remove transition. Once the animation
    /// ends, the plant tooltips are re-evaluated because an empty spot is available again.
    /// </summary>
    public async Task PlayRemovingAnimationAsync(ChefGardenEmptySpot spot, IViewContext viewContext)
    {
      PreviousSpots = Field.Spots;
      var removePlantedAction = await GetSwitchSpotViewActionAsync(spot,
        SpotsViewFactory.CreateEmptySpotAsync,
        SetupEmptySpotView,
        Component.GetRemovePlantedAction,
        viewContext,
        Controller.StopToken);


      if (Controller.StopToken.IsCancellationRequested)
        return;

      await removePlantedAction.StartActionAsync(Canvas.GetFramePulse());


      if (Controller.StopToken.IsCancellationRequested)
        return;

      ShowPlantTooltipIfNeeded();
    }

    /// <summary>
    /// Example: with multi-selection available, 3 empty spots and 2 selected, collect-all is hidden
    /// and the multi-selection buttons are shown. When the third is selected the count equals 3, so
    /// only select-all is hidden. With 0 selected, the multi-selection buttons are hidden and
    /// collect-all follows IsCollectAllAvailable.
    /// </summary>
    protected void UpdateButtons()
    {
      if (Field.IsMultiSelectionAvailable && _selectedSpotsCount > 0)
      {
        _collectAllButtonComponent.Hide();
        if (_selectedSpotsCount == Field.EmptySpots.Count())
        {
          _multiSelectionButtonsComponent.HideSelectAllButton();
          return;
        }

        _multiSelectionButtonsComponent.Show();
        return;
      }

      _multiSelectionButtonsComponent.Hide();


      if (Field.IsCollectAllAvailable)
      {
        _collectAllButtonComponent.Show();
        return;
      }

      _collectAllButtonComponent.Hide();
    }

    /// <summary>
    /// A null spot gives a zero-duration empty action, so callers can start or combine the result
    /// without checking for null.
    /// </summary>
    protected async Task<AbstractAction> GetSwitchToReadyActionAsync(ChefGardenReadySpot spot, IViewContext viewContext)
    {
      if (spot == null)
        return new EmptyIntervalAction(0);

      return await GetSwitchSpotViewActionAsync(spot,
        (vc, t) => SpotsViewFactory.CreateReadyToCollectSpotAsync(spot.Seed.Id, vc, t),
        SetupReadySpotView,
        Component.GetReadyAction,
        viewContext,
        Controller.StopToken);
    }

    /// <summary>
    /// Highlights the spot and counts it. Both plant tooltips are hidden while the player is making
    /// a selection.
    /// </summary>
    private void OnEmptySpotSelected(ChefGardenEmptySpot spot)
    {
      Component.TurnHighlightingOn(spot);
      _selectedSpotsCount++;
      UpdateButtons();
      _tutorialComponent.HidePlantFirstSeedTooltip();
      _tutorialComponent.HidePlantAgainTooltip();
    }

    /// <summary>
    /// Lowering the count may bring back the multi-selection or collect-all state, and the plant
    /// tooltips are re-evaluated.
    /// </summary>
    private void OnEmptySpotUnselected(ChefGardenEmptySpot spot)
    {
      Component.TurnHighlightingOff(spot);
      _selectedSpotsCount--;
      UpdateButtons();
      ShowPlantTooltipIfNeeded();
    }

    private void OnAllEmptySpotsUnselected(IEnumerable<ChefGardenEmptySpot> spots)
    {
      // Every spot passed in is un-highlighted, but the count is reset to 0 outright rather than
      // lowered once per spot.
      spots.ForEach(spot => Component.TurnHighlightingOff(spot));
      _selectedSpotsCount = 0;
      UpdateButtons();
      ShowPlantTooltipIfNeeded();
    }

    private void OnLockedSpotViewClicked(ChefGardenLockedSpot spot)
    {
      // Clicks on locked spots are ignored while any tutorial state other than None is active.
      if (_tutorialDataProvider.TutorialState != ChefGardenTutorialState.None)
        return;

      _eventAggregator.LockedSpotClicked.Raise();
      _showLockedItemTooltipCommand.Execute(Component, spot, Controller.ViewContext, Controller.StopToken);
    }

    /// <summary>
    /// Locks the view context and shows an invisible overlay so input is blocked for the whole swap
    /// and flight. The field is marked empty before the empty view is built, and the swap animation
    /// runs alongside the ingredient flight. The follow-up steps run only after the lock is
    /// released, and are skipped on cancellation.
    /// </summary>
    private async Task CollectIngredientAsync(ChefGardenEmptySpot spot)
    {
      using (var lockedViewContext = await Controller.ViewContext.LockAsync())
      using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
      {
        if (Controller.StopToken.IsCancellationRequested)
          return;

        Field.ChangeSpotToEmpty(spot);
        PreviousSpots = Field.Spots;
        var switchSpotAction = await GetSwitchSpotViewActionAsync(
          spot,
          SpotsViewFactory.CreateEmptySpotAsync,
          SetupEmptySpotView,
          Component.GetCollectAction,
          lockedViewContext,
          Controller.StopToken);

        if (Controller.StopToken.IsCancellationRequested)
          return;

        await Task.WhenAll(switchSpotAction.StartActionAsync(Canvas.GetFramePulse()),
          FlyCollectedIngredientAsync(lockedViewContext));

        if (Controller.StopToken.IsCancellationRequested)
          return;
      }

      ShowPlantTooltipIfNeeded();
      UpdateButtons();
      ShowTips();
    }

    /// <summary>
    /// The toggle request is raised only when no tutorial steps are pending. The sound plays in
    /// every case.
    /// </summary>
    private void OnEmptySpotViewClicked(ChefGardenEmptySpot spot)
    {
      if (!_tutorialStepsHolder.HasSteps)
        _eventAggregator.EmptySpotToggleRequested.Raise(spot);

      Component.PlayReadyForPlantSpotSwitchSound();
    }

    /// <summary>
    /// Turns the service's synchronous event into the async collection flow. The caller does not
    /// wait for the animation to finish.
    /// </summary>
    private async void OnIngredientCollected(ChefGardenEmptySpot spot) => await CollectIngredientAsync(spot);

    private void OnPlantedSpotViewClicked(ChefGardenPlantedSpot spot)
    {
      _eventAggregator.PlantedSpotToggleRequested.Raise(spot);
    }

    /// <summary>
    /// Only requests the collection, behind a spinner overlay, and changes no views itself. View
    /// swaps for a collected spot happen in OnIngredientCollected.
    /// </summary>
    private async void OnReadySpotViewClicked(ChefGardenReadySpot spot)
    {
      _eventAggregator.GardenCollectIngredientRequested.Raise();
      using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.SpinnerOverlay))
      {
        await _chefGardenService.CollectIngredientAsync(Controller, spot, Field.IsCollectAllAvailable,
          Controller.StopToken);
      }
    }


    private void OnPlantedSpotSelected(ChefGardenPlantedSpot spot)
    {
      Component.TurnHighlightingOn(spot);
    }

    private void OnPlantedSpotUnselected(ChefGardenPlantedSpot spot)
    {
      Component.TurnHighlightingOff(spot);
    }

    /// <summary>
    /// Claims every pending ingredient reward for the collect event but flies only the first one.
    /// With no reward, nothing flies. The ingredient view is disposed by the using block once the
    /// flight ends or is cancelled.
    /// </summary>
    private async Task FlyCollectedIngredientAsync(IViewContext viewContext)
    {
      var rewards = _rewardsManager.ClaimAll(
        RewardEvent.ChefGardenCollectIngredient,
        RewardType.ChefIngredient,
        RewardCollectedDispatchingMode.ForEach);

      var reward = rewards.FirstOrDefault();

      if (reward == null)
        return;

      var createResult = await SpotsViewFactory.CreateIngredientViewAsync(reward.ItemId, viewContext, Controller.StopToken);
      if (createResult.IsCompleted)
        using (var ingredientView = createResult.Result)
        {
          if (Controller.StopToken.IsCancellationRequested)
            return;
          await _flyingIngredientComponent.FlyAsync(ingredientView);
        }
    }

    /// <summary>
    /// Creates the new view. On cancellation it disposes any completed result and returns a
    /// zero-length action. Otherwise it sets the view up, which attaches its click handler and
    /// spot, and asks the given function for the transition action from the old view to the new
    /// one.
    /// </summary>
    private static async Task<AbstractAction> GetSwitchSpotViewActionAsync<TView, TSpot>(TSpot spot,
      Func<IViewContext, CancellationToken, Task<IOperationResult<TView>>> createSpotViewFunc,
      Action<TView, TSpot> setupSpotViewFunc,
      Func<TView, TSpot, AbstractAction> switchSpotViewFunc,
      IViewContext viewContext,
      CancellationToken token)
      where TView : class, IChefGardenSpotView<TSpot>
      where TSpot : ChefGardenSpot
    {
      var createSpotViewResult = await createSpotViewFunc(viewContext, token);
      if (token.IsCancellationRequested || createSpotViewResult.IsCancelled)
      {
        createSpotViewResult.DisposeIfCompleted();
        return new EmptyIntervalAction(0);
      }

      var spotView = createSpotViewResult.Result;
      setupSpotViewFunc(spotView, spot);
      return switchSpotViewFunc(spotView, spot);
    }

    private static void SetupSpotView<TSpot>(IChefGardenSpotView<TSpot> spotView, TSpot spot)
      where TSpot : ChefGardenSpot
    {
      spotView.Setup(spot);
    }

    /// <summary>
    /// Chooses the view factory and setup method by the runtime type of the spot. Planted and ready
    /// factories need spot data, so they are wrapped in lambdas. A spot of any other type gets no
    /// view.
    /// </summary>
    private Task CreateAndAddSpotViewAsync(ChefGardenSpot spot, IViewContext viewContext, CancellationToken token)
    {
      switch (spot)
      {
        case ChefGardenLockedSpot lockedSpot:
          return CreateAndAddSpotViewAsync(lockedSpot, SpotsViewFactory.CreateLockedSpotAsync, SetupLockedSpotView, viewContext, token);
        case ChefGardenEmptySpot emptySpot:
          return CreateAndAddSpotViewAsync(emptySpot, SpotsViewFactory.CreateEmptySpotAsync, SetupEmptySpotView, viewContext, token);
        case ChefGardenPlantedSpot plantedSpot:
          return CreateAndAddSpotViewAsync(plantedSpot, (vc, t) => SpotsViewFactory.CreatePlantedSpotAsync(plantedSpot, vc, t), SetupPlantedSpotView, viewContext, token);
        case ChefGardenReadySpot readySpot:
          return CreateAndAddSpotViewAsync(readySpot, (vc, t) => SpotsViewFactory.CreateReadyToCollectSpotAsync(readySpot.Seed.Id, vc, t), SetupReadySpotView, viewContext, token);
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// The view is added to Component only when creation completed and the token was not cancelled.
    /// If cancellation is seen after the result is read, the view is disposed instead of added.
    /// </summary>
    private async Task CreateAndAddSpotViewAsync<TView, TSpot>(TSpot spot,
      Func<IViewContext, CancellationToken, Task<IOperationResult<TView>>> createSpotViewFunc,
      Action<TView, TSpot> setupSpotViewFunc,
      IViewContext viewContext,
      CancellationToken token)
      where TView : IChefGardenSpotView<TSpot>
      where TSpot : ChefGardenSpot
    {
      var createSpotViewResult = await createSpotViewFunc(viewContext, token);
      if (token.IsCancellationRequested)
        return;

      if (createSpotViewResult.IsCompleted)
      {
        var spotView = createSpotViewResult.Result;

        if (token.IsCancellationRequested)
        {
          spotView.Dispose();
          return;
        }

        setupSpotViewFunc(spotView, spot);
        Component.AddSpotView(spotView, spot.Position);
      }
    }

    /// <summary>
    /// Each Setup method subscribes the click handler and gives the view a disposable that
    /// unsubscribes it. This ties the handler's lifetime to the view's.
    /// </summary>
    private void SetupLockedSpotView(IChefGardenLockedSpotView spotView, ChefGardenLockedSpot spot)
    {
      spotView.Clicked += OnLockedSpotViewClicked;
      spotView.AddOwnership(new Core.Utils.Disposable(() => spotView.Clicked -= OnLockedSpotViewClicked));
      SetupSpotView(spotView, spot);
    }

    private void SetupEmptySpotView(IChefGardenEmptySpotView spotView, ChefGardenEmptySpot spot)
    {
      spotView.Clicked += OnEmptySpotViewClicked;
      spotView.AddOwnership(new Core.Utils.Disposable(() => spotView.Clicked -= OnEmptySpotViewClicked));
      SetupSpotView(spotView, spot);
    }

    private void SetupPlantedSpotView(IChefGardenPlantedSpotView spotView, ChefGardenPlantedSpot spot)
    {
      spotView.Clicked += OnPlantedSpotViewClicked;
      spotView.AddOwnership(new Core.Utils.Disposable(() => spotView.Clicked -= OnPlantedSpotViewClicked));
      SetupSpotView(spotView, spot);
    }

    private void SetupReadySpotView(IChefGardenReadySpotView spotView, ChefGardenReadySpot spot)
    {
      spotView.Clicked += OnReadySpotViewClicked;
      spotView.AddOwnership(new Core.Utils.Disposable(() => spotView.Clicked -= OnReadySpotViewClicked));
      SetupSpotView(spotView, spot);
    }

    /// <summary>
    /// The spot is already empty, but a locked view is placed at its position so the unlock
    /// animation in Component starts from the locked look. Like CreateAndAddSpotViewAsync, it skips
    /// adding the view on cancellation or incomplete creation.
    /// </summary>
    private async Task PrepareSpotUnlockAnimationViewAsync(ChefGardenEmptySpot spot, IViewContext viewContext, CancellationToken token)
    {
      var createSpotViewResult = await SpotsViewFactory.CreateLockedSpotAsync(viewContext, token);
      if (createSpotViewResult.IsCompleted)
      {
        var spotView = createSpotViewResult.Result;

        if (token.IsCancellationRequested)
        {
          spotView.Dispose();
          return;
        }

        Component.AddJustUnlockedSpotView(spotView, spot.Position);
      }
    }

    /// <summary>
    /// The spinner overlay stays up until the service call returns. Spot and ingredient animations
    /// follow from the AllIngredientsCollected event.
    /// </summary>
    private async void OnCollectAllButtonClicked()
    {
      using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.SpinnerOverlay))
      {
        _eventAggregator.GardenCollectAllIngredientsRequested.Raise();
        await _chefGardenService.CollectAllIngredientsAsync(Controller, Controller.StopToken);
      }
    }

    /// <summary>
    /// Rewards are claimed and materialized up front, before any await. newEmptySpots is a lazy
    /// query: it keeps the event's empty spots whose ids were ready in PreviousSpots. It runs
    /// inside the WhenAll below, while PreviousSpots still holds the value from before the
    /// collection.
    /// </summary>
    private async void OnAllIngredientsCollected(IEnumerable<ChefGardenSpot> spots)
    {
      var rewards = _rewardsManager.ClaimAll(
        RewardEvent.ChefGardenCollectIngredient,
        RewardType.ChefIngredient,
        RewardCollectedDispatchingMode.ForEach).ToArray();

      var newEmptySpots = spots.Where(s => PreviousSpots.OfType<ChefGardenReadySpot>().Any(ps => ps.Id == s.Id))
        .OfType<ChefGardenEmptySpot>();

      using (var lockedViewContext = await Controller.ViewContext.LockAsync())
      using (_overlayFactory.Show(lockedViewContext, OverlaySettings.InvisibleOverlay))
      {
        if (Controller.StopToken.IsCancellationRequested)
          return;

        // Each spot is marked empty on the field as its switch action is built, so all affected
        // spots are updated before any animation starts.
        var getSwitchSpotsActions = await Task.WhenAll(newEmptySpots
          .Select(s => GetSwitchSpotViewActionAsync(s, lockedViewContext)));

        if (Controller.StopToken.IsCancellationRequested)
          return;


        // Reassigned only after newEmptySpots has been enumerated above. Moving this earlier would
        // make the query compare against the new spots.
        PreviousSpots = Field.Spots;


        // Despite its name, this is the number of rewards to skip. Example: with 7 rewards and 5
        // supported, 2 are skipped and the last 5 fly. With 3 rewards, Max(0, -2) gives 0 and all
        // 3 fly.
        var rewardsToFly = Math.Max(0, rewards.Length - _flyingAllIngredientsComponent.SupportedIngredientsCount);
        var createResults = await Task.WhenAll(rewards.Skip(rewardsToFly)
          .Select(r => SpotsViewFactory.CreateIngredientViewAsync(r.ItemId, lockedViewContext, Controller.StopToken)));

        // Only completed view creations are kept. The set is disposed after the flight, even on
        // cancellation.
        var views = createResults.Where(o => o.IsCompleted)
          .Select(o => o.Result)
          .ToArray();

        using (var viewsSet = new ViewsSet<IContentView>(views))
        {
          if (Controller.StopToken.IsCancellationRequested)
            return;

          // Updated before the animations start, so collect-all hides as soon as the ready spots
          // are gone.
          UpdateButtons();

          // The spot switch actions run in parallel with each other and with the ingredient
          // flight. The method continues when all of them have ended.
          await Task.WhenAll(new Monosyne.Actions.Parallel(getSwitchSpotsActions).StartActionAsync(Canvas.GetFramePulse()),
            _flyingAllIngredientsComponent.FlyAsync(viewsSet.Views)
          );
        }

        if (Controller.StopToken.IsCancellationRequested)
          return;
      }

      ShowPlantTooltipIfNeeded();
      ShowTips();
    }

    /// <summary>
    /// Changes the field before building the view. Because this is called inside the Select of the
    /// query, each spot is mutated when that query is enumerated.
    /// </summary>
    private Task<AbstractAction> GetSwitchSpotViewActionAsync(ChefGardenEmptySpot spot, IViewContext lockedViewContext)
    {
      Field.ChangeSpotToEmpty(spot);
      return GetSwitchSpotViewActionAsync(spot,
        SpotsViewFactory.CreateEmptySpotAsync,
        SetupEmptySpotView,
        Component.GetCollectAction,
        lockedViewContext,
        Controller.StopToken);
    }

    /// <summary>
    /// The tips controller is created only when there are tip models, and it is not awaited.
    /// </summary>
    private void ShowTips()
    {
      if (!_chefTipHolder.TipModels.Any())
        return;

      _createControllerCommand.CreateAndAddControllerAsync<ChefTipsController, Monosyne.Unit>(Controller, null, null,
        Controller.ViewContext, Canvas, null, Controller.StopToken, OverlaySettings.NoOverlay);
    }

    /// <summary>
    /// Select-all raises the select request and then the planting request. Done raises only the
    /// planting request. Each sends its analytics event with the session id first.
    /// </summary>
    private void OnSelectAllButtonClicked()
    {
      _chefAnalytics.SendBulkPlantSelectAllClicked(_chefSession.Id);
      _eventAggregator.SelectAllEmptySpotsRequested.Raise();
      _eventAggregator.SpotPlantingRequested.Raise();
    }

    private void OnDoneButtonClicked()
    {
      _chefAnalytics.SendBulkPlantDoneClicked(_chefSession.Id);
      _eventAggregator.SpotPlantingRequested.Raise();
    }
  }
}
