/*
 * Builds and runs the scrollable islands map. It creates the scroll view, the child controllers
 * and a view model per island, places each island view as it arrives, keeps the scroll position
 * across stops and plays queued unlock animations. OnInitialize builds everything. OnStart loads
 * the island config, attaches the views and then waits on _completionSource until HandleEvent has
 * placed the island the saved offset points to; only then are animations played and
 * AnimationRequested subscribed. Scroll movement is forwarded as WorldEventAggregator events, and
 * _offsetHolder stores the island and offset to restore later.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using BB.App.Facelift.World.Islands.Common;
using BB.App.Facelift.World.Islands.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Animations;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.Features.Views;
using BB.MonosyneExt;
using Monosyne.Components;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandsViewController : ControllerBase
    {
        private readonly ISceneHolder _sceneHolder;
        private readonly IIslandsViewFactory _viewFactory;
        private readonly IIslandRepository _repository;
        private readonly IIslandOffsetHolder _offsetHolder;
        private readonly IIslandViewConfigurator _viewConfigurator;
        private readonly IIslandViewModelFactory _viewModelFactory;
        private readonly IIslandViewModelProvider _viewModelProvider;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IIslandAssetPathProvider _pathProvider;
        private readonly IIslandsAnimationBuilder _animationBuilder;
        private readonly IIslandsAnimationEventsHolder _animationEventsHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly WorldEventAggregator _eventAggregator;
        /// <summary>
        /// Resolved with true once the island at the saved offset index has been placed, or with
        /// false by OnStop; OnStart waits on it before running any animation.
        /// </summary>
        private readonly TaskCompletionSource<bool> _completionSource;
        private IIslandsScrollView _islandsScrollView;
        private IIslandsLoadingFogView _islandsLoadingFogView;
        private IslandViewModel[] _viewModels;
        /// <summary>
        /// Last scroll offset seen, used to turn the absolute offsets from the scroll view into
        /// deltas for the background.
        /// </summary>
        private float _previousScrollOffset;
        /// <summary>
        /// Latches true once the island with the saved offset index has arrived; it also gates
        /// SaveCurrentIslandOffset, so no offset is stored before that first alignment.
        /// </summary>
        private bool _initialReady;
        /// <summary>
        /// Guards OnAnimationRequested against running two processing loops at once.
        /// </summary>
        private bool _animationsInProgress;

        public IslandsViewController(
            ISceneHolder sceneHolder,
            IIslandsViewFactory viewFactory,
            IIslandRepository repository,
            IIslandOffsetHolder offsetHolder,
            IIslandViewConfigurator viewConfigurator,
            IIslandViewModelFactory viewModelFactory,
            IIslandViewModelProvider viewModelProvider,
            ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader,
            IIslandAssetPathProvider pathProvider,
            WorldEventAggregator eventAggregator,
            IIslandsAnimationBuilder animationBuilder,
            IIslandsAnimationEventsHolder animationEventsHolder)
        {
            _sceneHolder = sceneHolder;
            _viewFactory = viewFactory;
            _repository = repository;
            _offsetHolder = offsetHolder;
            _viewConfigurator = viewConfigurator;
            _viewModelFactory = viewModelFactory;
            _viewModelProvider = viewModelProvider;
            _createControllerCommand = createControllerCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _pathProvider = pathProvider;
            _eventAggregator = eventAggregator;
            _animationBuilder = animationBuilder;
            _animationEventsHolder = animationEventsHolder;

            _completionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnInitialize()
        {
            // The scene is set before any view is built; InitializeInternal stops early if the
            // dispose token is cancelled, which leaves the later fields null.
            SetScene();
            InitializeInternal(DisposeToken);
        }

        /// <summary>
        /// Runs as async void, so each await resumes on its own; the StopToken checks are what keep
        /// a stopped controller from carrying on.
        /// </summary>
        protected override async void OnStart()
        {
            // The task is awaited until it finishes, so its Result is read only once it has
            // completed.
            var configTask = GetIslandConfigAsync(StopToken);
            await Task.WhenAny(configTask);
            // A cancelled load, or a stop during the wait, ends start-up before anything is added
            // to the canvas.
            if (configTask.IsCanceled || StopToken.IsCancellationRequested)
            {
                return;
            }

            var config = configTask.Result;

            _islandsScrollView.WheelScrollSensitivity = config.WheelScrollSensitivity;

            Canvas.AddChild(_islandsScrollView);
            _offsetHolder.Resolve();
            _islandsScrollView.ViewportAlignmentChanged += OnViewportAlignmentChanged;
            Canvas.AddChildAsLast(_islandsLoadingFogView);
            // Called once directly so the fog reflects the alignment that was already in place
            // when the handler was attached.
            OnViewportAlignmentChanged(_islandsScrollView.ViewportAlignment);

            SubscribeToScrollView();

            // Waits for the island at the saved index to be placed; OnStop completes this with
            // false, so a stopped controller does not wait here forever.
            await _completionSource.Task;

            // Plays any events queued before the subscription below exists, so they are not lost;
            // the subscription is made only if the controller was not stopped in the meantime.
            OnAnimationRequested();

            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            _animationEventsHolder.AnimationRequested += OnAnimationRequested;
        }

        protected override void OnStop()
        {
            // Pending animations are dropped and UnlockAll is called so no view model stays
            // locked, and the start-up wait is released. The offset is saved while the scroll view
            // still exists, just before it is removed with Dispose.
            _animationEventsHolder.AnimationRequested -= OnAnimationRequested;
            _animationEventsHolder.ClearEvents();
            _viewModelProvider.UnlockAll();

            _completionSource.TrySetResult(false);

            UnsubscribeFromScrollView();
            _islandsScrollView.ViewportAlignmentChanged -= OnViewportAlignmentChanged;
            Canvas.RemoveChild(_islandsLoadingFogView, ComponentRemoveMode.Dispose);
            SaveCurrentIslandOffset();
            Canvas.RemoveChild(_islandsScrollView, ComponentRemoveMode.Dispose);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The created island is configured and placed first. _initialReady latches on the
            // island whose index equals the saved one, and from then on every created island runs
            // AlignIslands again. E.g. with saved index 2, islands 0 and 1 are only placed; island
            // 2 aligns and resolves the completion source; island 3 aligns again, and its
            // TrySetResult has no effect.
            if (e is IslandViewCreatedEvent islandCreated)
            {
                IIslandView islandView = islandCreated.View;
                IslandModel model = islandCreated.Model;

                ConfigureAndSetIslandView(islandView, model);

                _initialReady |= _offsetHolder.Index == model.Index;
                if (_initialReady)
                {
                    AlignIslands();
                    _completionSource.TrySetResult(true);
                }
            }

            return base.HandleEvent(e);
        }

        protected override void OnDispose()
        {
            _islandsScrollView.DisposeIfNotNull();
            _islandsLoadingFogView.DisposeIfNotNull();
        }

        /// <summary>
        /// A request that arrives during playback returns at once, but the while loop checks
        /// HasEvents again after each flow, so events queued meanwhile are still played. Each
        /// ProcessAnimationsAsync call builds a Flow from whatever is queued at that moment.
        /// UnlockAll runs once the queue is empty or the controller is stopped.
        /// </summary>
        private async void OnAnimationRequested()
        {
            if (_animationsInProgress)
            {
                return;
            }

            _animationsInProgress = true;
            while (_animationEventsHolder.HasEvents && !StopToken.IsCancellationRequested)
            {
                await ProcessAnimationsAsync(StopToken);
            }

            _viewModelProvider.UnlockAll();
            _animationsInProgress = false;
        }

        private void OnScrollFinishing()
        {
            _eventAggregator.IslandsScrollFinishing.Raise(_islandsScrollView.ScrollOffset);
        }

        /// <summary>
        /// Turns the absolute offset into a delta computed as previous minus current; e.g. moving
        /// from 100 to 130 raises -30.
        /// </summary>
        private void OnScrollOffsetChanged(float offset)
        {
            var delta = _previousScrollOffset - offset;
            _eventAggregator.IslandsScrollOffsetChanged.Raise(delta);
            _previousScrollOffset = offset;
        }

        private void OnScrollFinished()
        {
            _eventAggregator.IslandsScrollFinished.Raise(_islandsScrollView.ScrollOffset);
        }

        /// <summary>
        /// At the left or right edge, fog appears on that side when IsIslandAligned is false for
        /// the first or last island; any other alignment hides both sides. First and Last need at
        /// least one view model and throw on an empty array.
        /// </summary>
        private void OnViewportAlignmentChanged(HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    if (!_islandsScrollView.IsIslandAligned(_viewModels.First().Index))
                    {
                        _islandsLoadingFogView.Appear(AnimationDirection.Left);
                    }
                    break;
                case HorizontalAlignment.Right:
                    if (!_islandsScrollView.IsIslandAligned(_viewModels.Last().Index))
                    {
                        _islandsLoadingFogView.Appear(AnimationDirection.Right);
                    }
                    break;
                default:
                    _islandsLoadingFogView.Disappear(AnimationDirection.Left);
                    _islandsLoadingFogView.Disappear(AnimationDirection.Right);
                    break;
            }
        }

        private Task ProcessAnimationsAsync(CancellationToken token)
        {
            return _animationBuilder.BuildAnimationFlow(_islandsScrollView, token).Run();
        }

        private void SubscribeToScrollView()
        {
            _islandsScrollView.ScrollOffsetChanged += OnScrollOffsetChanged;
            _islandsScrollView.ScrollFinished += OnScrollFinished;
            _islandsScrollView.ScrollFinishing += OnScrollFinishing;
        }

        private void UnsubscribeFromScrollView()
        {
            _islandsScrollView.ScrollFinishing -= OnScrollFinishing;
            _islandsScrollView.ScrollFinished -= OnScrollFinished;
            _islandsScrollView.ScrollOffsetChanged -= OnScrollOffsetChanged;
        }

        private void SetScene()
        {
            _sceneHolder.RefId = null;
            _sceneHolder.Scene = SceneType.Facelift;
        }

        /// <summary>
        /// Scroll handlers are detached so the alignment jump raises no scroll events. The visible
        /// offset is saved first, if one is available, and is reapplied for the saved index after
        /// aligning. SetCurrentIslandOffset also resets _previousScrollOffset, so the next delta
        /// starts from the aligned position.
        /// </summary>
        private void AlignIslands()
        {
            UnsubscribeFromScrollView();
            SaveCurrentIslandOffset();

            _islandsScrollView.AlignIslands(_offsetHolder.Index);
            SetCurrentIslandOffset();

            SubscribeToScrollView();
        }

        private void ConfigureAndSetIslandView(IIslandView islandView, IslandModel model)
        {
            _viewConfigurator.Configure(islandView, model);
            _islandsScrollView.SetIsland(islandView, model.Index);
        }

        /// <summary>
        /// _previousScrollOffset is updated only when the offset was actually applied; otherwise
        /// the next delta is measured from the old value.
        /// </summary>
        private void SetCurrentIslandOffset()
        {
            if (_islandsScrollView.Control.TrySetIslandOffset(_offsetHolder.Index, _offsetHolder.Offset))
            {
                _previousScrollOffset = _islandsScrollView.ScrollOffset;
            }
        }

        /// <summary>
        /// Stores the visible island index and its offset in _offsetHolder; when
        /// TryGetVisibleIslandOffset fails, the previous values stay.
        /// </summary>
        private void SaveCurrentIslandOffset()
        {
            _islandsScrollView.CancelScrolling();
            // this check prevents possibility of caching bad island state when offset is in between of 2 islands (alignment != left/right)
            if (_initialReady && _islandsScrollView.Control.TryGetVisibleIslandOffset(out var index, out var offset))
            {
                _offsetHolder.Index = index;
                _offsetHolder.Offset = offset;
            }
        }

        /// <summary>
        /// Creates the scroll view, the background, anchors and ambient-animation child
        /// controllers, the fog view, and one view model plus one IslandController per island.
        /// Cancellation is checked after each step and returns at once, leaving the later fields
        /// null, which is why OnDispose uses DisposeIfNotNull.
        /// </summary>
        private void InitializeInternal(CancellationToken token)
        {
            var islands = _repository.GetIslands();
            var islandsCount = islands.Count;

            _islandsScrollView = _viewFactory.CreateIslandsScroll(islandsCount);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _createControllerCommand.CreateAndAddController<IslandsBackgroundController>(
                this,
                onCreated: null,
                viewContext: null,
                parent: _islandsScrollView.BackgroundCanvas);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _createControllerCommand.CreateAndAddController<IslandAnchorsController, IIslandsScrollControl>(
                this,
                _islandsScrollView.Control,
                onCreated: null,
                viewContext: null,
                parent: _islandsScrollView.AnchorsCanvas);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _createControllerCommand.CreateAndAddController<IslandsAmbientAnimationsController, IIslandsScrollView>(
                this,
                _islandsScrollView,
                onCreated: null);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _islandsLoadingFogView = _viewFactory.CreateIslandsLoadingFog();
            if (token.IsCancellationRequested)
            {
                return;
            }

            // _viewModels follows repository order, while each view model is built from
            // model.Index; OnViewportAlignmentChanged reads the Index of the first and last
            // entries.
            _viewModels = new IslandViewModel[islandsCount];

            for (int index = 0; index < islandsCount; index++)
            {
                IslandModel model = islands[index];
                IslandViewModel viewModel = _viewModelFactory.CreateIslandViewModel(model.Index);

                _viewModels[index] = viewModel;
                _createControllerCommand.CreateAndAddController<IslandController, IslandModel>(this, model);

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Passes IslandConfig.Default as the fallback value for the config at the provider's path.
        /// </summary>
        private Task<IslandConfig> GetIslandConfigAsync(CancellationToken token)
        {
            return _resourceConfigLoader.GetConfigOrDefaultAsync(
                _pathProvider.GetConfigPath(),
                IslandConfig.Default,
                token);
        }
    }
}
