/*
 * Drives the UI of a video ads tile. Nodes are looked up by id in the root node, and the button
 * state machine is switched between a watch state and a countdown timer state. While a request is
 * pending, the collect button can be disabled under a spinner. _timerShown and
 * _enableCollectButtonDisposable together decide whether disable and enable calls act. Events
 * report watch clicks, hiding and timer expiry.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Rewards;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Utils;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Store.Extensions.VideoAds.Tile.Views
{
    internal class VideoAdsTileView : UiControl, IVideoAdsTileView
    {
        /// <summary>
        /// Key under which the button animation is returned by GetAnimationsGroupedByComponents.
        /// </summary>
        private const string ButtonsGroupName = "but";

        private readonly ITileTimerComponent _timerComponent;
        private readonly AbstractButtonNode _collectButtonNode;

        private readonly IControlComponentHolder _tileStates;
        private readonly IControlComponentHolder _rewardTypeStates;
        private readonly IControlComponentHolder _buttonAnimStates;
        private readonly IControlComponentHolder _buttonStates;
        private readonly AbstractTextRendererNode _rewardUnits;
        private readonly AbstractTextRendererNode _rewardAmount;
        private readonly ContainerNode _spinnerPlaceholder;


        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// True from ShowTimer until the next ShowVideoAdvert; while true, DisableCollectButton and
        /// EnableCollectButton do nothing.
        /// </summary>
        private bool _timerShown;
        /// <summary>
        /// Non-null only while the spinner from DisableCollectButton is shown. Disposing it removes
        /// the spinner and sets the button back to "up", unless the view is being disposed.
        /// </summary>
        private IDisposable _enableCollectButtonDisposable;

        /// <summary>
        /// Set in OnDispose so the spinner handle's callback does not change button state on a
        /// disposed view.
        /// </summary>
        private bool _disposing;

        /// <summary>
        /// Empty default delegates let the events be raised without null checks.
        /// </summary>
        public event Action<IVideoAdsTileView> WatchButtonClicked = delegate { };

        public event Action<ITileView> Hidden = delegate { };
        public event Action<IVideoAdsTileView> TimerElapsed = delegate { };

        public TileViewModel ViewModel { get; private set; }
        public ContainerNode TutorialTooltipPlaceholder { get; }
        public Monosyne.Size Size => _rootNode.BoundingRect.Size();

        public VideoAdsTileView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, ITileTimerComponent> timerComponent,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IOverlayFactory overlayFactory)
            : base(rootNode, contentManager)
        {
            // These ids must all exist in the tile's node tree.
            _tileStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tile_states");
            _rewardTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_type_states");
            TutorialTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");
            _spinnerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("spinner_ph");
            _buttonAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_anim_states");
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("button_states");
            _rewardUnits = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("boost_time_units");
            _rewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("advert_amount");

            // When the countdown ends, the component's Elapsed event switches the tile back to the
            // watch state.
            _timerComponent = timerComponent(_rootNode);
            _timerComponent.Elapsed += ShowVideoAdvertFromTimer;

            _collectButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("purchase");
            _collectButtonNode.Clicked += () => WatchButtonClicked(this);

            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _overlayFactory = overlayFactory;
        }

        public void SetTileViewModel(TileViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public void SetBoostReward(RewardModel reward)
        {
            // Only the two boost types switch the reward type state; any other type keeps the
            // previous state.
            switch (reward.Type)
            {
                case RewardType.BoostDaubAlert:
                    _rewardTypeStates.ToState("daub_alert_boost");
                    break;
                case RewardType.BoostDoubleXp:
                    _rewardTypeStates.ToState("double_xp_boost");
                    break;
            }

            // The description is split on spaces: its first word goes to the amount and its second
            // to the units, for example "30 min" gives "30" and "min". It needs at least two
            // words, because text[1] throws otherwise.
            var text = _rewardDescriptionTextCreator.CreateMarketingDescriptionWithoutRewardName(
                reward,
                TextModes.Standard | TextModes.NewFormat,
                TimeFormatter.Settings.Full).Split(' ');
            string starNumber = text[0];
            string secondWord = text[1];
            
            _rewardAmount.SetText(starNumber);
            _rewardUnits.SetText(secondWord);
        }

        /// <summary>
        /// Waits for the hide state to finish, then removes any pending spinner, then raises
        /// Hidden.
        /// </summary>
        public async Task HideTileAsync()
        {
            await _tileStates.ToStateAsync("hide_tile");
            _enableCollectButtonDisposable.DisposeIfNotNull();
            Hidden(this);
        }

        public void ShowVideoAdvert()
        {
            ShowVideoAdvert("watch");
        }

        public void ShowTimer(TimeSpan interval)
        {
            ShowTimer(interval, "timer");
        }

        public void ShowTimerFromVideoAdvert(TimeSpan interval)
        {
            ShowTimer(interval, "show_timer_from_watch");
        }

        public void DisableCollectButton()
        {
            // The guard stops repeated calls from stacking spinners, and no spinner is shown while
            // a countdown runs.
            if (!_timerShown && _enableCollectButtonDisposable == null)
            {
                SetCollectButtonNodeDisabled();
                var overlay = _overlayFactory.ShowSpinner(_spinnerPlaceholder);
                _enableCollectButtonDisposable = new DisposableSource(() =>
                {
                    overlay.Dispose();
                    if (!_disposing)
                    {
                        SetCollectButtonNodeUp();
                    }
                });
            }
        }

        public void EnableCollectButton()
        {
            // Clearing the field lets a later DisableCollectButton show a new spinner.
            if (!_timerShown && _enableCollectButtonDisposable != null)
            {
                _enableCollectButtonDisposable.Dispose();
                _enableCollectButtonDisposable = null;
            }
        }

        public bool TryPlayAnimationForMostPopularBadge()
        {
            // Always false for this tile.
            return false;
        }

        public AbstractIntervalAction GetChangeStateAnimationAction(string componentName, string nodeName, string state)
        {
            // Returns an empty action whatever arguments are passed.
            return new EmptyIntervalAction();
        }

        public IReadOnlyDictionary<string, List<RepeatInterval>> GetAnimationsGroupedByComponents()
        {
            var animations = new Dictionary<string, List<RepeatInterval>>();
            // Uses the enter action of the "anim" state; if there is no such state, the dictionary
            // comes back empty.
            AbstractIntervalAction buttonAnimationAction = _buttonAnimStates.StateMachine.FindStateById<AbstractState>("anim")?.EnterAction;
            if (buttonAnimationAction != null)
            {
                animations.Add(ButtonsGroupName, new List<RepeatInterval> { GetRepeatableAction(buttonAnimationAction) });
            }
            return animations;
        }

        protected override void OnDispose()
        {
            // Set first, so disposing the spinner handle below skips SetCollectButtonNodeUp.
            _disposing = true;
            _timerComponent.Elapsed -= ShowVideoAdvertFromTimer;
            _timerComponent.Dispose();
            _enableCollectButtonDisposable.DisposeIfNotNull();
            base.OnDispose();
        }

        /// <summary>
        /// Switches to the watch state first, then tells listeners the timer ran out.
        /// </summary>
        private void ShowVideoAdvertFromTimer()
        {
            ShowVideoAdvert("show_watch_from_timer");
            TimerElapsed(this);
        }

        private static RepeatInterval GetRepeatableAction(AbstractIntervalAction action)
        {
            // An action that is already a RepeatInterval is reused; any other is wrapped.
            return action as RepeatInterval ?? new RepeatInterval(action);
        }

        private void ShowTimer(TimeSpan interval, string state)
        {
            // Runs while _timerShown still holds its old value, so a pending spinner is cleared
            // before the timer starts. The button's "up" state set by that callback is then
            // replaced with "disabled".
            EnableCollectButton();
            _buttonStates.ToState(state);
            SetCollectButtonNodeDisabled();
            _timerComponent.Start(interval);
            _timerShown = true;
        }

        private void ShowVideoAdvert(string state)
        {
            _buttonStates.ToState(state);
            SetCollectButtonNodeUp();
            // Clearing the flag lets DisableCollectButton and EnableCollectButton act again.
            _timerShown = false;
        }

        private void SetCollectButtonNodeUp()
        {
            _collectButtonNode.ToState("up");
        }
        
        private void SetCollectButtonNodeDisabled()
        {
            _collectButtonNode.ToState("disabled");
        }
    }
}
