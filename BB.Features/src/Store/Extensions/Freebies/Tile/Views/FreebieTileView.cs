/*
 * Drives the freebie store tile's visuals through named state machines found in its scene node
 * tree. The constructor looks up each required node by id and forwards collect button clicks as
 * CollectFreebieClicked. It also builds the timer component and hooks its Elapsed event, so the
 * tile returns to the collectable state when a countdown ends. The ShowTimer variants disable the
 * button and start a countdown, and the ShowFreebie variants re-enable it. OnDispose unhooks and
 * disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.Extensions.Freebies.Tile.Views
{
    internal class FreebieTileView : UiControl, IFreebieTileView
    {
        /// <summary>
        /// Used only as keys in the dictionary returned by GetAnimationsGroupedByComponents.
        /// </summary>
        private const string ButtonsGroupName = "but";
        private const string SparklesGroupName = "lightsCenter";
        
        private readonly ContainerNode _styleUiRewardPh;
        private readonly ITileTimerComponent _timerComponent;
        
        
        // components
        private readonly IControlComponentHolder _tileStates;
        private readonly IControlComponentHolder _sparklesStates;
        private readonly IControlComponentHolder _buttonAnimStates;
        private readonly IControlComponentHolder _buttonStates;
        private readonly AbstractButtonNode _collectButtonNode;

        /// <summary>
        /// Both events start with no-op handlers, so Invoke works even with no subscribers.
        /// </summary>
        public event Action<IFreebieTileView> CollectFreebieClicked = _ => { };

        public event Action<ITileView> Hidden = _ => { };

        public FreebieTileView(
            ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, ITileTimerComponent> timerComponent) : base(rootNode, contentManager)
        {
            // Every node id here must exist in the tile asset, because each lookup goes through
            // FindByIdAndVerify.
            _styleUiRewardPh = rootNode.FindByIdAndVerify<ContainerNode>("styled_ui_reward_ph");
            _tileStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tile_states");
            CollectRewardPlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("collect_reward_ph");
            _sparklesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lights_states");
            _buttonAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_anim_states");
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("button_states");
            _collectButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("purchase");

            // Subscribers receive this view as the argument, so they can tell which tile was
            // clicked.
            _collectButtonNode.Clicked += () => CollectFreebieClicked.Invoke(this);

            // Built from the root node through the injected factory. This view owns the component
            // and disposes it in OnDispose.
            _timerComponent = timerComponent(_rootNode);
            _timerComponent.Elapsed += ShowFreebieFromTimer;
        }

        public TileViewModel ViewModel { get; private set; }

        public Size StyleUiRewardPlaceholderSize => _styleUiRewardPh.BoundingRect.Size();

        public ContainerNode CollectRewardPlaceholder { get; }

        public Size Size => _rootNode.BoundingRect.Size();

        public void SetTileViewModel(TileViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public void SetStyledUiRewardView(IContentView styleUiReward)
        {
            _styleUiRewardPh.AddChild(styleUiReward);
        }

        public async Task HideTileAsync()
        {
            // Hidden is raised only after the hide_tile transition completes.
            await _tileStates.ToStateAsync("hide_tile");
            Hidden.Invoke(this);
        }

        public void ShowFreebie()
        {
            ShowFreebie("default");
        }

        /// <summary>
        /// Enters the timer state directly, unlike ShowTimerFromFreebie, which goes through
        /// show_timer_from_default.
        /// </summary>
        public void ShowTimer(TimeSpan interval)
        {
            ShowTimer(interval, "timer");
        }

        public void ShowTimerFromFreebie(TimeSpan interval)
        {
            ShowTimer(interval, "show_timer_from_default");
        }

        /// <summary>
        /// Freebie tiles have no most-popular badge animation, so this always returns false.
        /// </summary>
        public bool TryPlayAnimationForMostPopularBadge()
        {
            return false;
        }

        /// <summary>
        /// Returns a zero-length action whatever the arguments.
        /// </summary>
        public AbstractIntervalAction GetChangeStateAnimationAction(string componentName, string nodeName, string state)
        {
            return new EmptyIntervalAction(0);
        }

        /// <summary>
        /// Collects the enter actions of the sparkles "show" state and the button "anim" state,
        /// keyed by group name. A state that is not found just leaves its key out, so the result
        /// can be empty.
        /// </summary>
        public IReadOnlyDictionary<string, List<RepeatInterval>> GetAnimationsGroupedByComponents()
        {
            var dictionary = new Dictionary<string, List<RepeatInterval>>();
            var sparklesAnimation = _sparklesStates.StateMachine.FindStateById<AbstractState>("show")?.EnterAction;
            if (sparklesAnimation != null)
            {
                dictionary.Add(SparklesGroupName, new List<RepeatInterval> { GetRepeatableAction(sparklesAnimation)});
            }
            
            var buttonsAnimation = _buttonAnimStates.StateMachine.FindStateById<AbstractState>("anim")?.EnterAction;
            if (buttonsAnimation != null)
            {
                dictionary.Add(ButtonsGroupName, new List<RepeatInterval> { GetRepeatableAction(buttonsAnimation)});
            }
            
            return dictionary;
        }

        
        protected override void OnDispose()
        {
            _timerComponent.Elapsed -= ShowFreebieFromTimer;
            _timerComponent.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Handler for timer Elapsed. It uses the show_default_from_timer transition instead of
        /// "default".
        /// </summary>
        private void ShowFreebieFromTimer()
        {
            ShowFreebie("show_default_from_timer");
        }

        
        
        /// <summary>
        /// Returns the action unchanged if it is already a RepeatInterval. Otherwise it wraps the
        /// action in a new RepeatInterval with 0 as the repeat argument.
        /// </summary>
        private static RepeatInterval GetRepeatableAction(AbstractIntervalAction action)
        {
            return action as RepeatInterval ?? new RepeatInterval(action, 0);
        }

        /// <summary>
        /// Sets the button visual state, disables the collect button, then starts the countdown.
        /// For example, an interval of 00:05:00 keeps the button disabled for five minutes, until
        /// Elapsed calls ShowFreebieFromTimer.
        /// </summary>
        private void ShowTimer(TimeSpan interval, string state)
        {
            _buttonStates.ToState(state);
            _collectButtonNode.ToState("disabled");
            _timerComponent.Start(interval);
        }
        
        /// <summary>
        /// Puts the collect button back to "up" so it accepts clicks again after a timer.
        /// </summary>
        private void ShowFreebie(string state)
        {
            _buttonStates.ToState(state);
            _collectButtonNode.ToState("up");
        }
    }
}
