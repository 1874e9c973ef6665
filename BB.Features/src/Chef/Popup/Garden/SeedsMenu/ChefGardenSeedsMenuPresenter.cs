/*
 * Shows the garden seeds menu and turns its button clicks into results that callers await. Callers
 * call Initialize once with a controller and root node, then SetData with a garden, then await
 * WaitForSelectSeedAsync or WaitForRemoveSeedAsync. Each wait builds a list of seed button view
 * models (a repeat removal of the same seed reuses the current list), subscribes this presenter's
 * handlers to them, shows the menu and returns a task backed by a TaskCompletionSource. Plant,
 * info, remove and close clicks complete that source; info and remove clicks first lock the view
 * context behind an invisible overlay and run popup commands. All view model subscriptions live in
 * one list, which is disposed when the list is rebuilt, when the data changes and on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Garden.IngredientInfoPopup;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation;
using BB.Features.Infra;
using BB.Features.Utils;
using Core;
using Monosyne.Scene.V3;
using Core.Utils;
using Monosyne;
using BB.Utils;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    internal class ChefGardenSeedsMenuPresenter : IChefGardenSeedsMenuPresenter
    {
        /// <summary>
        /// Starts with an empty delegate, so OnCloseClicked can raise it without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action CloseClicked = () => { };
        
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<ContainerNode, IChefGardenSeedsMenuTableComponent> _chefGardenSeedsMenuTableComponentFactory;
        private readonly ChefSession _chefSession;
        private readonly IShowChefGardenIngredientInfoPlantingPopupCommand _ingredientInfoPlantingPopupCommand;
        private readonly IShowChefGardenIngredientInfoRemovingPopupCommand _ingredientInfoRemovingPopupCommand;
        private readonly IShowRemoveSeedConfirmationPopupCommand _showRemoveSeedConfirmationPopupCommand;
        private readonly IShowChefGardenLockedItemTooltipCommand _showLockedItemTooltipCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;
        
        /// <summary>
        /// Disposable subscriptions to the events of the view models now shown. They are disposed
        /// and cleared before each rebuild, so buttons from an earlier list no longer reach the
        /// handlers.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>(); 

        /// <summary>
        /// Replaced on each WaitForSelectSeedAsync. It is completed only through TrySetResult, so a
        /// second click after the first result is ignored.
        /// </summary>
        private TaskCompletionSource<IOperationResult<(ChefGardenSeed Seed, bool ShouldSow)>> _selectSeedTcs;
        /// <summary>
        /// Replaced on each WaitForRemoveSeedAsync. Plant and info clicks never complete it; only
        /// the removal confirmation path and close do.
        /// </summary>
        private TaskCompletionSource<IOperationResult> _removeSeedTcs;
        private IChefGardenSeedsMenuTableComponent _chefGardenSeedsMenuTableComponent;
        private ControllerBase _controller;
        private ChefGarden _garden;
        /// <summary>
        /// The spot whose seed the table last showed in removal mode. WaitForRemoveSeedAsync uses
        /// it to skip rebuilding. Selection waits, selection results and HideAsync set it to null,
        /// because after those the table no longer holds that removal list.
        /// </summary>
        private ChefGardenPlantedSpot _previousPlantedSpot;

        public ChefGardenSeedsMenuPresenter(Func<ContainerNode, IChefGardenSeedsMenuTableComponent> chefGardenSeedsMenuTableComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IShowChefGardenIngredientInfoPlantingPopupCommand ingredientInfoPlantingPopupCommand,
            IShowChefGardenIngredientInfoRemovingPopupCommand ingredientInfoRemovingPopupCommand,
            IShowRemoveSeedConfirmationPopupCommand showRemoveSeedConfirmationPopupCommand,
            IOverlayFactory overlayFactory,
            IShowChefGardenLockedItemTooltipCommand showLockedItemTooltipCommand,
            IChefAnalytics chefAnalytics,
            IChefGardenTutorialDataProvider tutorialDataProvider)
        {
            _chefGardenSeedsMenuTableComponentFactory = chefGardenSeedsMenuTableComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _ingredientInfoPlantingPopupCommand = ingredientInfoPlantingPopupCommand;
            _ingredientInfoRemovingPopupCommand = ingredientInfoRemovingPopupCommand;
            _showRemoveSeedConfirmationPopupCommand = showRemoveSeedConfirmationPopupCommand;
            _overlayFactory = overlayFactory;
            _showLockedItemTooltipCommand = showLockedItemTooltipCommand;
            _chefAnalytics = chefAnalytics;
            _tutorialDataProvider = tutorialDataProvider;
        }

        /// <summary>
        /// Must run before SetData and either wait, because those use the table component created
        /// here and this controller's view context and stop token.
        /// </summary>
        public void Initialize(ControllerBase controller, ContainerNode rootNode)
        {
            _controller = controller;
            _chefGardenSeedsMenuTableComponent = _chefGardenSeedsMenuTableComponentFactory(rootNode);
            _chefGardenSeedsMenuTableComponent.CloseClicked += OnCloseClicked;
        }
        
        public void SetData(ChefGarden garden)
        {
            // Drops subscriptions to view models built for the previous garden before the new one
            // is stored.
            UnsubscribeFromSeedViewModels();
            
            _garden = garden;
            
            // Both button resource paths depend on the session id. The table's Initialize takes
            // the locked path first and the unlocked path second.
            var unlockedButtonPath = _chefResourcesPathResolver.GetGardenSeedButtonUnlockedPath(_chefSession.Id);
            var lockedButtonPath = _chefResourcesPathResolver.GetGardenSeedButtonLockedPath(_chefSession.Id);
            _chefGardenSeedsMenuTableComponent.Initialize(lockedButtonPath, unlockedButtonPath);
        }
        
        /// <summary>
        /// View models are built in Botany.Seeds order, so a seed's IndexOf in that list is also
        /// its button index. Example: with seeds [A locked, B unlocked, C unlocked], firstUnlocked
        /// is B and the table scrolls to index 1.
        /// </summary>
        public Task<IOperationResult<(ChefGardenSeed Seed, bool ShouldSow)>> WaitForSelectSeedAsync(CancellationToken token)
        {
            var viewModels = CreateSeedTableDataModel();
            // Takes the first unlocked view model; throws InvalidOperationException
            // if no seed is unlocked, since First() has no empty fallback.
            var firstUnlocked = viewModels.OfType<ChefGardenSeedButtonUnlockedViewModel>().First();
            

            UpdateTableDataModel(viewModels);
            ShowMenu(firstUnlocked);
            _chefGardenSeedsMenuTableComponent.ScrollToButton(_garden.Botany.Seeds.IndexOf(firstUnlocked.Seed));
            
            // Selection mode replaced any removal list, so a later removal wait must rebuild even
            // for the same seed.
            _previousPlantedSpot = null;
            _selectSeedTcs = new TaskCompletionSource<IOperationResult<(ChefGardenSeed Seed, bool ShouldSow)>>();
            // Combines the new source's task with the token and a default-constructed result;
            // OnCloseClicked signals a close with that same empty result.
            return _selectSeedTcs.Task.WithFastCancellationSafe(token, new OperationResult<(ChefGardenSeed Seed, bool ShouldSow)>());
        }

        public Task<IOperationResult> WaitForRemoveSeedAsync(ChefGardenPlantedSpot spot, CancellationToken token)
        {
            // Compares seed ids, not spots. Asking to remove a second spot holding the same seed
            // keeps the current list and only scrolls.
            if (_previousPlantedSpot?.Seed.Id == spot.Seed.Id)
            {
                _chefGardenSeedsMenuTableComponent.ScrollToButton(_garden.Botany.Seeds.IndexOf(spot.Seed));
            }
            else
            {
                var viewModels = CreateRemoveSeedTableDataModel(spot);
                // Single() requires exactly one remove button, made for the unlocked seed that
                // equals spot.Seed. It throws if that seed's category is locked (it gets a locked
                // button instead) or if the seed is missing from Botany.Seeds.
                var viewModelToShow = viewModels.OfType<ChefGardenSeedButtonUnlockedRemoveViewModel>().Single();
                
                UpdateTableDataModel(viewModels);
                ShowMenu(viewModelToShow);
                _chefGardenSeedsMenuTableComponent.ScrollToButton(_garden.Botany.Seeds.IndexOf(spot.Seed));
            }
            
            // Stored after either branch so the next call can compare against this seed.
            _previousPlantedSpot = spot;
            
            _removeSeedTcs = new TaskCompletionSource<IOperationResult>();
            // On cancellation the returned task is given OperationResult.Cancelled, the same value
            // OnCloseClicked uses.
            return _removeSeedTcs.Task.WithFastCancellationSafe(token, OperationResult.Cancelled);
        }

        public Task HideAsync()
        {
            // A hidden menu must be rebuilt on the next removal wait, so the comparison spot is
            // cleared.
            _previousPlantedSpot = null;
            return _chefGardenSeedsMenuTableComponent.HideAsync();
        }

        /// <summary>
        /// Detaches the close handler and every view model subscription before the component is
        /// disposed, so no handler runs against a disposed table.
        /// </summary>
        public void Dispose()
        {
            _chefGardenSeedsMenuTableComponent.CloseClicked -= OnCloseClicked;
            UnsubscribeFromSeedViewModels();
            _chefGardenSeedsMenuTableComponent.Dispose();
        }

        private void ShowMenu(ChefGardenSeedButtonUnlockedViewModel buttonToShow)
        {
            // The tutorial flag is copied onto the button before it is shown. Only the button
            // passed in gets the flag.
            buttonToShow.ShouldShowPlantTooltip = _tutorialDataProvider.ShouldShowSeedsMenuTooltip;
            _chefGardenSeedsMenuTableComponent.ShowButton(buttonToShow);
            // The table decides whether this opening counts for the impression; analytics is sent
            // only when it returns true.
            var shouldSendImpression = _chefGardenSeedsMenuTableComponent.ShowMenu();
            if (shouldSendImpression)
            {
                _chefAnalytics.SendGardenSeedPanelOpenedImpression(_chefSession.Id);
            }
        }
        
        /// <summary>
        /// Ends whichever wait is pending: selection gets an empty result and removal gets
        /// Cancelled. TrySetResult and the null checks make this a no-op for a source already
        /// completed or never created. The hide task is not awaited.
        /// </summary>
        private void OnCloseClicked()
        {
            CloseClicked();
            SetSeedSelectionResult(new OperationResult<(ChefGardenSeed Seed, bool ShouldSow)>());
            _removeSeedTcs?.TrySetResult(OperationResult.Cancelled);
            _chefGardenSeedsMenuTableComponent.HideAsync();
        }
        
        /// <summary>
        /// An async void event handler. The stop token is read before any await, and it is checked
        /// again after the lock and after the popup. The overlay and the view context lock stay in
        /// place until the using blocks end.
        /// </summary>
        private async void OnShowInfoClicked(ChefGardenSeedButtonUnlockedViewModel seed)
        {
            var token = _controller.StopToken;
            _chefAnalytics.SendGardenSeedPanelSeedInfoClicked(_chefSession.Id);
            using (_overlayFactory.Show(_controller.ViewContext, OverlaySettings.InvisibleOverlay))
            using (var lockedViewContext = await _controller.ViewContext.LockAsync())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Default buttons come from selection mode; any other type (ViewOnly, from removal
                // mode) narrows the seeds passed to the popup to just this seed. In selection mode
                // the popup gets every seed whose category is unlocked.
                var isExistingPlantedSeed = seed.ModelType != ChefGardenSeedButtonUnlockedViewModelType.Default;
                var growingSeeds = isExistingPlantedSeed ? _garden.Botany.Seeds.Where(s => s.Equals(seed.Seed)) : _garden.Botany.Seeds.Where(s => s.RequiredUnlockedCategory.IsUnlocked);
                var result = await _ingredientInfoPlantingPopupCommand.ExecuteAsync(seed.Seed.Id, isExistingPlantedSeed, growingSeeds, lockedViewContext, token);
                if (token.IsCancellationRequested || !result.IsCompleted)
                {
                    return;
                }

                _chefAnalytics.SendGardenPlantingPopupPlantClicked(_chefSession.Id);
                // The popup's result is the chosen seed. ShouldSow is true here, which sets it
                // apart from the plant button, which sends false.
                SetSeedSelectionResult(new OperationResult<(ChefGardenSeed Seed, bool ShouldSow)>((result.Result, true)));
            }
        }
        
        /// <summary>
        /// The removal info popup returns a bool. Only a completed result of true moves on to the
        /// confirmation, still under the same lock and overlay.
        /// </summary>
        private async void OnShowInfoRemoveClicked(ChefGardenPlantedSpot spot)
        {
            var token = _controller.StopToken;
            
            _chefAnalytics.SendGardenSeedPanelSeedInfoClicked(_chefSession.Id);
            using (_overlayFactory.Show(_controller.ViewContext, OverlaySettings.InvisibleOverlay))
            using (var lockedViewContext = await _controller.ViewContext.LockAsync())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                
                var result = await _ingredientInfoRemovingPopupCommand.ExecuteAsync(spot, lockedViewContext, token);
                if (token.IsCancellationRequested || !result.IsCompleted || !result.Result)
                {
                    return;
                }

                _chefAnalytics.SendGardenSeedInfoPopupRemoveClicked(_chefSession.Id);
                await ShowRemoveConfirmationPopupAsync(spot, lockedViewContext, token);
            }
        }
        
        /// <summary>
        /// A spot with WaterAmount 0 is removed without asking. Otherwise only a completed
        /// confirmation completes the removal. A dismissed or cancelled confirmation leaves the
        /// removal task pending, so the menu keeps waiting.
        /// </summary>
        private async Task ShowRemoveConfirmationPopupAsync(ChefGardenPlantedSpot spot, IViewContext lockedViewContext, CancellationToken token)
        {
            if (spot.WaterAmount == 0)
            {
                _removeSeedTcs.TrySetResult(OperationResult.Completed);
                return;
            }
            
            var removeResult = await _showRemoveSeedConfirmationPopupCommand.ExecuteAsync(spot, lockedViewContext, token);
            if (token.IsCancellationRequested || !removeResult.IsCompleted)
            {
                return;
            }
            _removeSeedTcs.TrySetResult(OperationResult.Completed);
        }
        
        /// <summary>
        /// Sends the seed with ShouldSow false and completes the selection wait right away, without
        /// a popup or lock.
        /// </summary>
        private void OnPlantClicked(ChefGardenSeed seed)
        {
            _chefAnalytics.SendGardenSeedPanelSeedPlantClicked(_chefSession.Id);
            
            SetSeedSelectionResult(new OperationResult<(ChefGardenSeed Seed, bool ShouldSow)>((seed, false)));
        }

        /// <summary>
        /// Clears the removal comparison spot before completing. The null check covers a close
        /// before any selection wait has started.
        /// </summary>
        private void SetSeedSelectionResult(IOperationResult<(ChefGardenSeed Seed, bool ShouldSow)> result)
        {
            _previousPlantedSpot = null;
            _selectSeedTcs?.TrySetResult(result);
        }
        
        /// <summary>
        /// Skips the info popup and goes straight to the confirmation. The stop token is read only
        /// after the lock is acquired.
        /// </summary>
        private async void OnRemoveClicked(ChefGardenPlantedSpot spot)
        {
            _chefAnalytics.SendGardenSeedPanelRemoveClicked(_chefSession.Id);
            using (_overlayFactory.Show(_controller.ViewContext, OverlaySettings.InvisibleOverlay))
            using (var lockedViewContext = await _controller.ViewContext.LockAsync())
            {
                await ShowRemoveConfirmationPopupAsync(spot, lockedViewContext, _controller.StopToken);
            }
        }
        
        /// <summary>
        /// Unsubscribes first, because building each view model adds new subscriptions. ToList
        /// forces Select to run now, so each seed is subscribed exactly once rather than on every
        /// enumeration.
        /// </summary>
        private IReadOnlyList<ChefGardenSeedButtonViewModelBase> CreateSeedTableDataModel()
        {
            UnsubscribeFromSeedViewModels();
            return _garden.Botany.Seeds
                          .Select(CreateSeedViewModel)
                          .ToList();
        }
        
        private IReadOnlyList<ChefGardenSeedButtonViewModelBase> CreateRemoveSeedTableDataModel(ChefGardenPlantedSpot spot)
        {
            UnsubscribeFromSeedViewModels();
            // Same order as Botany.Seeds, so indexes used for scrolling still match.
            return _garden.Botany.Seeds
                          .Select(seed => CreateSeedRemoveViewModel(seed, spot))
                          .ToList();
        }
        
        private ChefGardenSeedButtonViewModelBase CreateSeedViewModel(ChefGardenSeed seed)
        {
            var imagePath = GetSeedImagePath(seed);
            
            // A locked category always gives a locked button with only a tooltip click, whatever
            // the seed.
            return seed.RequiredUnlockedCategory.IsLocked 
                ? CreateLockedViewModel(seed, imagePath) 
                : CreateUnlockedViewModel(seed, imagePath);
        }
        
        /// <summary>
        /// Locked seeds still get locked buttons. The seed equal to spot.Seed gets a remove button
        /// wired for select, remove and removal info. Every other unlocked seed gets a ViewOnly
        /// button with select and info but no plant.
        /// </summary>
        private ChefGardenSeedButtonViewModelBase CreateSeedRemoveViewModel(ChefGardenSeed seed, ChefGardenPlantedSpot spot)
        {
            var imagePath = GetSeedImagePath(seed);
            
            if (seed.RequiredUnlockedCategory.IsLocked)
            {
                return CreateLockedViewModel(seed, imagePath);
            }
            
            if (spot.Seed.Equals(seed))
            {
                var viewModel = new ChefGardenSeedButtonUnlockedRemoveViewModel(spot, imagePath);

                SubscribeClicked(viewModel);
                SubscribeRemoveClicked(viewModel);
                SubscribeShowInfoRemoveClicked(viewModel);
                return viewModel;
            }
            else
            {
                var viewModel = new ChefGardenSeedButtonUnlockedViewModel(seed, imagePath, ChefGardenSeedButtonUnlockedViewModelType.ViewOnly);
                
                SubscribeClicked(viewModel);
                SubscribeShowInfoClicked(viewModel);
                return viewModel;
            }
        }
        
        private ChefGardenSeedButtonViewModelBase CreateUnlockedViewModel(ChefGardenSeed seed, string path)
        {
            // Selection mode button: select, plant and info are wired.
            var viewModel = new ChefGardenSeedButtonUnlockedViewModel(seed, path, ChefGardenSeedButtonUnlockedViewModelType.Default);
            
            SubscribeClicked(viewModel);
            SubscribePlantClicked(viewModel);
            SubscribeShowInfoClicked(viewModel);
            return viewModel;
        }
        
        private ChefGardenSeedButtonViewModelBase CreateLockedViewModel(ChefGardenSeed seed, string path)
        {
            var viewModel = new ChefGardenSeedButtonLockedViewModel(seed, path);
            
            SubscribeLockedClicked(viewModel);
            return viewModel;
        }
        
        private void SubscribeLockedClicked(ChefGardenSeedButtonLockedViewModel viewModel)
        {
            // The add and remove lambdas let the stored IDisposable detach the handler later. The
            // sender is cast back to the locked view model type.
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ViewModelBase>(
                a => viewModel.Clicked += a,
                a => viewModel.Clicked -= a,
                vm => OnLockedSeedClicked((ChefGardenSeedButtonLockedViewModel)vm))
            );
        }
        
        private void SubscribeShowInfoClicked(ChefGardenSeedButtonUnlockedViewModel viewModel)
        {
            // OnShowInfoClicked is async void, so each click starts its own popup flow without the
            // caller waiting.
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ChefGardenSeedButtonUnlockedViewModel>(
                a => viewModel.ShowInfoClicked += a,
                a => viewModel.ShowInfoClicked -= a,
                OnShowInfoClicked)
            );
        }
        
        private void SubscribeShowInfoRemoveClicked(ChefGardenSeedButtonUnlockedRemoveViewModel viewModel)
        {
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ChefGardenPlantedSpot>(
                    a => viewModel.ShowInfoRemoveClicked += a,
                    a => viewModel.ShowInfoRemoveClicked -= a,
                    OnShowInfoRemoveClicked)
            );
        }
        
        private void SubscribeRemoveClicked(ChefGardenSeedButtonUnlockedRemoveViewModel viewModel)
        {
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ChefGardenPlantedSpot>(
                a => viewModel.RemoveClicked += a,
                a => viewModel.RemoveClicked -= a,
                OnRemoveClicked)
            );
        }
        
        private void SubscribePlantClicked(ChefGardenSeedButtonUnlockedViewModel viewModel)
        {
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ChefGardenSeed>(
                a => viewModel.PlantClicked += a,
                a => viewModel.PlantClicked -= a,
                OnPlantClicked)
            );
        }
        
        private void SubscribeClicked(ChefGardenSeedButtonUnlockedViewModel viewModel)
        {
            // A click on an unlocked button only selects it in the table. The cast expects the
            // sender to be an unlocked view model or a subclass of it.
            _subscriptions.Add(EventUtils.CreateDisposableSubscription<ViewModelBase>(
                    a => viewModel.Clicked += a,
                    a => viewModel.Clicked -= a,
                    vm => _chefGardenSeedsMenuTableComponent.ShowButton((ChefGardenSeedButtonUnlockedViewModel)vm))
            );
        }
        
        private void UnsubscribeFromSeedViewModels()
        {
            // Dispose runs before Clear. Calling this again on an empty list does nothing, so
            // SetData, the rebuilds and Dispose can all call it.
            _subscriptions.ForEach(subscription => subscription.Dispose());
            _subscriptions.Clear();
        }
        
        private void OnLockedSeedClicked(ChefGardenSeedButtonLockedViewModel viewModel)
        {
            // Unlike the info popups, this runs with no overlay or view context lock and is not
            // awaited.
            _showLockedItemTooltipCommand.Execute(_chefGardenSeedsMenuTableComponent, viewModel, _controller.ViewContext, _controller.StopToken);
        }
        
        private void UpdateTableDataModel(IReadOnlyList<ChefGardenSeedButtonViewModelBase> viewModels)
        {
            _chefGardenSeedsMenuTableComponent.UpdateTableDataModel(viewModels);
        }
        
        private string GetSeedImagePath(ChefGardenSeed seed)
        {
            // Seed icons always use the small resource size, resolved per session and seed id.
            return _chefResourcesPathResolver.GetSeedImagePath(_chefSession.Id, seed.Id, ChefResourceSize.Small);
        }
    }
}
