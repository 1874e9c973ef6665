/*
 * Builds and drives a collection-puzzle panel made of three optional parts: an inner puzzle panel,
 * a tier slider and a collected-pieces counter. Each part is shown only when its container or
 * parameters are set. LoadAsync must run first: it picks the starting tier, creates the inner
 * panel, then the slider and counter, and finally syncs them all. Later updates, refreshes and
 * tier switches go through one shared execution queue with the token stored at load. Each ends in
 * UpdatePanelForCurrentState, so the slider, puzzle view and counter match _currentTier, and
 * Dispose unhooks the forwarded events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Common;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Puzzle;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views;
using BB.Features.Models.Collections;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel
{
    /// <summary>
    /// Wraps an IPuzzlePanel and adds tier navigation and a progress counter around it. Every
    /// public member except the constructor and Dispose reads the inner panel or _currentTier, so
    /// LoadAsync must have run before any of them is called.
    /// </summary>
    public class CollectionPuzzlePanel : ICollectionPuzzlePanel, IDisposable
    {
        private readonly CollectionPuzzlePanelParameters _parameters;

        private readonly City.ICityFacade _cityFacade;
        private readonly ICollectionPuzzlePanelViewsFactory _panelFactory;
        private readonly ExecutionQueue _executionQueue;
        private readonly Func<PuzzlePanelParameters, IPuzzlePanel> _puzzlePanelFactory;

        private ICollectionPuzzleSliderView _sliderView;
        private ICollectionPuzzleCounterView _counterView;
        /// <summary>
        /// Token captured by LoadAsync and reused for all queued work, so anything queued before
        /// loading carries the default token.
        /// </summary>
        private CancellationToken _cancellationToken;
        private IPuzzlePanel _puzzlePanel;
        /// <summary>
        /// Tier the panel is showing. It is set at load and on each tier switch, and
        /// UpdatePanelForCurrentState reads it to choose the slider button.
        /// </summary>
        private City.Tiers.ITier _currentTier;

        /// <summary>
        /// Raised with the new tier number only after a tier change from the slider or SwitchToTier
        /// finishes without cancellation.
        /// </summary>
        public event Action<int> OnCityTierChanged = delegate { };
        public event Action<int, int> PuzzlePieceClicked = delegate { };

        public CollectionPuzzlePanel(
            CollectionPuzzlePanelParameters parameters,
            Func<int, City.ICityFacade> cityFacadeFactory,
            ICollectionPuzzlePanelViewsFactory panelFactory,
            Func<PuzzlePanelParameters, IPuzzlePanel> puzzlePanelFactory)
        {
            _parameters = parameters;
            _panelFactory = panelFactory;
            _puzzlePanelFactory = puzzlePanelFactory;
            // A facade supplied in the parameters wins; the factory is called with CityId only
            // when none was given.
            _cityFacade = parameters.CityFacade ?? cityFacadeFactory(parameters.CityId);
            _executionQueue = new ExecutionQueue(1);
        }

        /// <summary>
        /// The steps run in this order because each depends on the one before: the slider is built
        /// for the tier chosen here, and the counter reads progress from the inner panel. A
        /// cancelled token stops between steps, which leaves later views uncreated and skips the
        /// final sync.
        /// </summary>
        public async Task LoadAsync(CancellationToken token)
        {
            _cancellationToken = token;
            // For example, DefaultTierNumber = 2 opens tier 2; when it is null, the city's current
            // tier is used.
            _currentTier = _cityFacade.TiersInfo.GetTier(GetDefaultTierNumber());
            _puzzlePanel = CreatePuzzlePanel();

            await _puzzlePanel.ChangePuzzleAsync(_currentTier.Number, token);
            if (token.IsCancellationRequested)
                return;

            await SetSliderViewAsync(token);
            if (token.IsCancellationRequested)
                return;

            await SetCounterViewAsync(token);
            if (token.IsCancellationRequested)
                return;

            UpdatePanelForCurrentState();
        }

        /// <summary>
        /// The update is queued rather than run directly. The whole panel is refreshed only when
        /// the item belongs to the puzzle currently shown.
        /// </summary>
        public Task UpdatePuzzleItemAsync(CollectionItem item)
        {
            return _executionQueue.ExecuteAsync(() =>
            {
                UpdatePuzzleItem(item);
                return Task.CompletedTask;
            }, _cancellationToken);
        }

        /// <summary>
        /// Runs immediately, outside the queue.
        /// </summary>
        public bool TryGetPuzzlePieceByCollectionId(int collectionId, out ContainerNode puzzleNode)
        {
            return _puzzlePanel.TryGetPuzzlePieceByCollectionItemId(collectionId, out puzzleNode);
        }

        /// <summary>
        /// Refreshes the panel and plays the collect animation only when the inner panel accepts
        /// the new amount for that id; otherwise nothing visible changes.
        /// </summary>
        public async Task ShowPuzzlePieceByCollectionIdAsync(int collectionId, long amount)
        {
            await _executionQueue.ExecuteAsync(() =>
            {
                ShowPuzzlePieceByCollectionIdInternal(collectionId, amount);
                return Task.CompletedTask;
            }, _cancellationToken);
        }

        public int GetOpenedTierNumber()
        {
            return _currentTier.Number;
        }

        public bool IsAllPuzzlePiecesShowed()
        {
            return _puzzlePanel.AreAllPuzzlePiecesShowed();
        }

        /// <summary>
        /// Takes the same path as a slider click, so it also raises OnCityTierChanged. It still
        /// works when ClickableTiers is false, because it calls the handler directly instead of
        /// going through the buttons.
        /// </summary>
        public void SwitchToTier(int tierNumber)
        {
            OnTierButtonPressed(tierNumber);
        }

        public void ShowPieceHighlightByCollectionId(int collectionId)
        {
            _puzzlePanel.ShowPieceHighlightByCollectionId(collectionId);
        }

        public void ShowPuzzleCompleteBlink() => _puzzlePanel.ShowPuzzleCompleteBlink();

        public ContainerNode GetPuzzleViewContent()
        {
            return _puzzlePanel.GetPuzzleViewContent();
        }

        public Size GetPuzzlePieceSize() => _puzzlePanel.GetPuzzlePieceSize();

        public async Task RefreshPanelAsync()
        {
            await _executionQueue.ExecuteAsync(() =>
            {
                UpdatePanelForCurrentState();
                return Task.CompletedTask;
            }, _cancellationToken);
        }

        /// <summary>
        /// Disposes the queue first, then detaches the views. It unsubscribes from the slider and
        /// the inner panel before disposing the inner panel, so later clicks no longer reach this
        /// object.
        /// </summary>
        public void Dispose()
        {
            _executionQueue.Dispose();

            if (_sliderView != null)
            {
                _sliderView.OnTierButtonPressed -= OnTierButtonPressed;
                _sliderView.RemoveFromParentSafe();
            }

            _counterView.RemoveFromParentSafe();
            if (_puzzlePanel != null)
            {
                _puzzlePanel.NewPuzzlePieceAdded -= OnNewPuzzlePieceAdded;
                _puzzlePanel.PuzzlePieceClicked -= OnPuzzlePieceClicked;
                _puzzlePanel.Dispose();
                _puzzlePanel = null;
            }
        }

        /// <summary>
        /// Handler for slider clicks. It is async void because the slider event is an
        /// Action&lt;int&gt;, so the queued tier change is not awaited by whoever raised the event.
        /// </summary>
        private async void OnTierButtonPressed(int tierNumber)
        {
            await _executionQueue.ExecuteAsync(() => OnTierButtonPressedAsync(tierNumber), _cancellationToken);
        }

        private void UpdatePuzzleItem(CollectionItem item)
        {
            _puzzlePanel.UpdatePuzzleItem(item);
            if (_puzzlePanel.IsCollectionItemFromCurrentPuzzle(item))
                UpdatePanelForCurrentState();
        }

        private void ShowPuzzlePieceByCollectionIdInternal(int collectionId, long amount)
        {
            if (_puzzlePanel.TryUpdatePuzzleItem(collectionId, amount))
            {
                UpdatePanelForCurrentState();
                _puzzlePanel.ShowCollectAnimationById(collectionId);
            }
        }

        /// <summary>
        /// _currentTier is updated before the puzzle swap. If the token is cancelled during the
        /// swap, the tier stays changed, but no refresh happens and OnCityTierChanged is not
        /// raised.
        /// </summary>
        private async Task OnTierButtonPressedAsync(int tierNumber)
        {
            _currentTier = _cityFacade.TiersInfo.GetTier(tierNumber);
            await _puzzlePanel.ChangePuzzleAsync(tierNumber, _cancellationToken);
            if (_cancellationToken.IsCancellationRequested)
                return;

            UpdatePanelForCurrentState();
            OnCityTierChanged(tierNumber);
        }

        /// <summary>
        /// Only plays the animation; the counter's numbers are set by UpdateCounter during a
        /// refresh.
        /// </summary>
        private void OnNewPuzzlePieceAdded()
        {
            if (_counterView != null)
                _counterView.ShowUpdateAnimation();
        }

        private void OnPuzzlePieceClicked(int tierNumber, int puzzleNumber)
        {
            PuzzlePieceClicked(tierNumber, puzzleNumber);
        }

        private int GetDefaultTierNumber()
        {
            return _parameters.DefaultTierNumber ?? _cityFacade.TiersInfo.GetCurrentTier().Number;
        }

        /// <summary>
        /// Skipped when no counter container is set. On cancellation, a view that finished loading
        /// is disposed instead of attached, and _counterView stays null.
        /// </summary>
        private async Task SetCounterViewAsync(CancellationToken token)
        {
            if (_parameters.ShowCounter == false)
                return;

            var counterResult = await _panelFactory.CreatePuzzleCounterAsync(_puzzlePanel.GetCollectionProgress(), token);
            if (counterResult.IsCancelled || token.IsCancellationRequested)
            {
                counterResult.DisposeIfCompleted();
                return;
            }

            _counterView = counterResult.Result;
            _parameters.CounterContainer.AddChild(_counterView);
            _counterView.Content.Scale(_parameters.CounterContainer);
        }

        private async Task SetSliderViewAsync(CancellationToken token)
        {
            if (_parameters.ShowSlider == false)
                return;

            var sliderResult = await _panelFactory.CreatePuzzleSliderAsync(_currentTier.Number, _parameters.SliderType, token);
            if (sliderResult.IsCancelled || token.IsCancellationRequested)
            {
                sliderResult.DisposeIfCompleted();
                return;
            }

            _sliderView = sliderResult.Result;
            _parameters.SliderContainer.AddChild(_sliderView);
            _sliderView.Content.Scale(_parameters.SliderContainer);

            // Subscribed only after the view is attached; Dispose removes this handler.
            _sliderView.OnTierButtonPressed += OnTierButtonPressed;

            // Only the buttons are disabled; SwitchToTier calls the handler directly and still
            // changes tiers.
            if (_parameters.ClickableTiers == false)
                _sliderView.DisableButtons();
        }

        private void UpdateCounter()
        {
            CollectionProgress collectionProgress = _puzzlePanel.GetCollectionProgress();
            _counterView.SetPuzzleAmount(collectionProgress.CollectedCount, collectionProgress.TotalCount);
        }

        /// <summary>
        /// Single sync point used after load, item updates, piece reveals, refreshes and tier
        /// changes. Each part is touched only when its parameter says it is shown, and in that case
        /// the slider and counter views are expected to exist.
        /// </summary>
        private void UpdatePanelForCurrentState()
        {
            if (_parameters.ShowSlider)
                _sliderView.PressButton(_currentTier.Number);

            if (_parameters.ShowPuzzle)
                _puzzlePanel.UpdatePuzzleView();

            if (_parameters.ShowCounter)
                UpdateCounter();
        }

        /// <summary>
        /// Builds the inner panel with every tier of the city and subscribes to its two events;
        /// Dispose unsubscribes the same two handlers.
        /// </summary>
        private IPuzzlePanel CreatePuzzlePanel()
        {
            var parameters = new PuzzlePanelParameters(_parameters.CityId, _cityFacade.TiersInfo.GetAllTiers(), _parameters.PuzzleParameters);
            IPuzzlePanel puzzlePanel = _puzzlePanelFactory(parameters);
            puzzlePanel.NewPuzzlePieceAdded += OnNewPuzzlePieceAdded;
            puzzlePanel.PuzzlePieceClicked += OnPuzzlePieceClicked;

            return puzzlePanel;
        }
    }

    /// <summary>
    /// Configuration for CollectionPuzzlePanel. Setting a container, or the puzzle parameters, is
    /// what turns that part of the panel on.
    /// </summary>
    public class CollectionPuzzlePanelParameters
    {
        public int CityId;

        // if not set cityFacade will be created by cityId
        public City.ICityFacade CityFacade;
        public ContainerNode SliderContainer;
        public ContainerNode CounterContainer;
        /// <summary>
        /// Tier to open first; null means the city's current tier.
        /// </summary>
        public int? DefaultTierNumber;
        /// <summary>
        /// When false, the slider's tier buttons are disabled right after the slider is created.
        /// </summary>
        public bool ClickableTiers;
        public PuzzleContainerParameters PuzzleParameters;
        public CollectionPuzzleSliderType SliderType;

        public bool ShowCounter => CounterContainer != null;
        public bool ShowSlider => SliderContainer != null;

        /// <summary>
        ///     Shows whether puzzle with items will be showed or not
        /// </summary>
        public bool ShowPuzzle => PuzzleParameters != null;
    }

    /// <summary>
    /// Display options for the inner puzzle. When this is null in CollectionPuzzlePanelParameters,
    /// puzzle view updates are skipped, though the object is still passed to the inner panel
    /// factory.
    /// </summary>
    public class PuzzleContainerParameters
    {
        public ContainerNode PuzzleContainer;
        public PuzzleScaleType Scale;
        public bool ShowAmountOnPuzzle;
        public bool ShowHardToGetItemsOnPuzzle;
        public bool ShowGiftOnPuzzle;
        public bool IgnoreRecompleteState;
    }
}
