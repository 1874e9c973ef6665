using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Common;
using BB.App.Facelift.World.Ambient.Communication;
using BB.App.Facelift.World.Ambient.Models;
using BB.App.Facelift.World.Ambient.Views;
using BB.App.Facelift.World.Islands.Views;
using BB.Controllers;
using BB.Features.Facelift.World.Player;
using BB.Utils;

namespace BB.App.Facelift.World.Islands
{
    /// <summary>
    /// Plays random ambient animations on the island currently visible in the scroll view. On start
    /// it fetches the animation model, subscribes to events and starts loops for the visible
    /// island. A scroll offset change cancels the shared token source, which ends every running
    /// loop. When scrolling finishes, a fresh source is created and loops restart for whatever
    /// island is then visible. Each loop waits for a random trigger and raises PlayAsync with a
    /// random animation index, which this class handles itself by creating and playing the
    /// animation.
    /// </summary>
    internal class IslandsAmbientAnimationsController : ControllerBase
    {
        private readonly IIslandsScrollView _view;
        private readonly IAmbientAnimationsCommunicationService _ambientAnimationsCommunicationService;
        private readonly IAmbientAnimationRandom _random;
        private readonly IAmbientAnimationsViewFactory _viewFactory;
        private readonly IPlayerProgressionFacade _playerProgressionFacade;

        private readonly AmbientAnimationsEventAggregator _ambientAnimationsEventAggregator;
        private readonly WorldEventAggregator _worldEventAggregator;

        private WorldAmbientAnimationsModel _model;
        /// <summary>
        /// Counts the group loops currently in a trigger step, and is compared against
        /// MaxConcurrentAnimations.
        /// </summary>
        private int _animationsCount;
        /// <summary>
        /// Shared by all group loops. It is cancelled on every offset change and replaced when
        /// scrolling finishes.
        /// </summary>
        private CancellationTokenSource _cancellation = new CancellationTokenSource();

        public IslandsAmbientAnimationsController(IIslandsScrollView view,
            IAmbientAnimationsCommunicationService ambientAnimationsCommunicationService,
            IAmbientAnimationRandom random,
            IAmbientAnimationsViewFactory viewFactory,
            IPlayerProgressionFacade playerProgressionFacade,
            AmbientAnimationsEventAggregator ambientAnimationsEventAggregator, WorldEventAggregator worldEventAggregator)
        {
            _ambientAnimationsCommunicationService = ambientAnimationsCommunicationService;
            _random = random;
            _viewFactory = viewFactory;
            _playerProgressionFacade = playerProgressionFacade;
            _ambientAnimationsEventAggregator = ambientAnimationsEventAggregator;
            _view = view;
            _worldEventAggregator = worldEventAggregator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }
        
        protected override async void OnStart()
        {
            var token = StopToken;

            var operationResult = await _ambientAnimationsCommunicationService.GetAmbientAnimationsModelAsync(ViewContext, token);
            if (operationResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            _model = operationResult.Result;
            // Subscriptions are made only after _model is set, because every handler reads it.
            _ambientAnimationsEventAggregator.PlayAsync.Subscribe(RunAnimationAsync);
            _worldEventAggregator.IslandsScrollOffsetChanged.Subscribe(OffsetChanged);
            _worldEventAggregator.IslandsScrollFinished.Subscribe(ScrollFinished);

            // Starts loops for the island that is visible when the controller starts.
            RunIslandLoop();
        }

        protected override void OnStop()
        {
            _worldEventAggregator.IslandsScrollFinished.Unsubscribe(ScrollFinished);
            _worldEventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OffsetChanged);
            _ambientAnimationsEventAggregator.PlayAsync.Unsubscribe(RunAnimationAsync);
        }

        protected override void OnDispose()
        {
        }

        private void RunIslandLoop()
        {
            var visibleIslandIndex = _view.Control.GetVisibleIslandIndex();
            // A locked island gets no loops. They are tried again on the next ScrollFinished.
            if (_playerProgressionFacade.IsIslandLocked(visibleIslandIndex))
            {
                return;
            }

            // Every config whose IslandIndex matches the visible island runs. For example, with
            // configs for islands 0, 2 and 2 and island 2 visible, configs 1 and 2 both start
            // loops.
            for (var configIndex = 0; configIndex < _model.Configs.Count; configIndex++)
            {
                if (_model.Configs[configIndex].IslandIndex == visibleIslandIndex)
                {
                    RunConfigLoop(configIndex);
                }
            }
        }

        private void OffsetChanged(float _)
        {
            _cancellation.Cancel();
        }

        private void ScrollFinished(float _)
        {
            // A cancelled source stays cancelled, so a new one is needed before loops can restart.
            _cancellation = new CancellationTokenSource();
            RunIslandLoop();
        }
        
        private void RunConfigLoop(int configIndex)
        {
            var config = _model.Configs[configIndex];
            for (var groupIndex = 0; groupIndex < config.Groups.Count; groupIndex++)
            {
                RunGroupLoop(configIndex, groupIndex);
            }
        }

        /// <summary>
        /// Starts and forgets one group loop. The linked source ends the loop either on a scroll
        /// cancel or on controller stop, and it is disposed once the loop returns.
        /// </summary>
        private async void RunGroupLoop(int configIndex, int groupIndex)
        {
            using (var cancellation = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, StopToken))
            {
                await RunGroupLoopAsync(configIndex, groupIndex, cancellation.Token);
            }
        }

        private async Task RunGroupLoopAsync(int configIndex, int groupIndex, CancellationToken token)
        {
            var config = _model.Configs[configIndex];
            while (!token.IsCancellationRequested)
            {
                await _random.WaitNextTriggerAsync(config.Trigger, token);
                if (token.IsCancellationRequested)
                {
                    break;
                }
                
                // The counter rises before the check and falls afterwards whether or not anything
                // played. For example, with a maximum of 2 and two animations running, a third
                // trigger makes it 3, skips playing, and returns it to 2.
                _animationsCount++;
                if (_animationsCount <= _model.MaxConcurrentAnimations)
                {
                    var index = CreateIndex(configIndex, groupIndex);
                    // The slot stays counted for as long as the awaited raise takes.
                    await _ambientAnimationsEventAggregator.PlayAsync.RaiseAsync(index);
                }
                _animationsCount--;
            }
        }

        private AmbientAnimationIndex CreateIndex(int configIndex, int groupIndex)
        {
            // The loop fixes the config and group, and only the animation within the group is
            // picked at random.
            var animationIndex = _random.NextAnimationIndex(_model.Configs[configIndex].Groups[groupIndex]);
            var index = new AmbientAnimationIndex(configIndex, groupIndex, animationIndex);
            return index;
        }

        /// <summary>
        /// Looks up the animation from the index, which is built from positions in _model. It
        /// passes only StopToken, not the scroll cancellation, so an animation that has started
        /// keeps running while scrolling.
        /// </summary>
        private Task RunAnimationAsync(AmbientAnimationIndex index)
        {
            var config = _model.Configs[index.ConfigIndex];
            var animation = config.Groups[index.GroupIndex].Animations[index.AnimationIndex];

            if (!animation.Embedded)
            {
                // Non-embedded animations need a view created from the asset first. Embedded ones
                // are played by asset name directly on the island view.
                return RunAnimationAsync(config.IslandIndex, animation.Asset, StopToken);
            }
            
            return RunEmbeddedAnimationAsync(config.IslandIndex, animation.Asset, StopToken);
        }

        private async Task RunAnimationAsync(int islandIndex, string asset, CancellationToken token)
        {
            var createAnimationOperation = await _viewFactory.CreateAsync(asset, token);

            // The animation plays only if creation completed and the controller has not stopped.
            // In both cases the created view is released afterwards.
            if (createAnimationOperation.IsCompleted && !token.IsCancellationRequested)
            {
                var animationView = createAnimationOperation.Result;
                await _view.PlayAmbientAnimationAsync(islandIndex, animationView, token);
            }

            createAnimationOperation.DisposeIfCompleted();
        }
        
        private Task RunEmbeddedAnimationAsync(int islandIndex, string asset, CancellationToken token)
        {
            return _view.PlayEmbeddedAnimationAsync(islandIndex, asset, token);
        }
    }
}
