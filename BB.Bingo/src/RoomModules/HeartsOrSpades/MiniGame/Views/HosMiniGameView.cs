/*
 * Finds the mini game's nodes by id under a root that is wrapped by aspect ratio. It exposes
 * actions that enable or disable the buttons along with the arrow animation, play card stack
 * results, and reset the timer. It also exposes methods that set the states of the progress bar
 * indicators and the level nodes. Most methods only return actions, and the caller decides when to
 * run them. Two events relay animation events: CardOpened fires when the card stack posts a
 * "card_opened" string parameter, and ReadyToFly fires when any progress bar indicator posts
 * "start_fly_next_coin".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools.Collections;
using ActionUtils = BB.MonosyneExt.Utils.ActionUtils;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views
{
    internal class HosMiniGameView : BingoMiniGameViewBase, IHosMiniGameView
    {
        /// <summary>
        /// Length passed to the fade-in that ShowAnimatedAsync starts on Content.
        /// </summary>
        private const int ShowDuration = 350;
        private readonly IControlComponentHolder _animatedArrows;
        private readonly ButtonNode[] _buttons;
        private readonly ControlNode _cardStack;
        private readonly ITimerComponent _timer;
        private readonly int _timerSecondStatesCount;
        private readonly IBingoSoundPlayer _hosSoundPlayer;
        private readonly IControlComponentHolder _progressBarNode;
        private readonly IReadOnlyList<ControlNode> _progressBarIndicators;
        private readonly IReadOnlyList<ControlNode> _levels;

        /// <summary>
        /// Both events start with an empty handler, so Invoke works even when nothing has
        /// subscribed.
        /// </summary>
        public event Action CardOpened = () => { };
        public event Action ReadyToFly = () => { };

        public HosMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager, 
            IFeatureModsSoundPlayerProvider featureModsSoundPlayerProvider) :
            base(MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen"), 
                contentManager)
        {
            // The arrows start hidden. GetEnableButtonsAction plays them, and
            // GetDisableButtonsAction hides them again.
            _animatedArrows = _rootNode.FindById<ControlNode>("arrows_anim");
            _animatedArrows.ToState("hide");
            _buttons = _rootNode.FindByIndexFormat<ButtonNode>("btn_{0}").ToArray();
            _cardStack = _rootNode.FindById<ControlNode>("card");

            LadderNode = _rootNode.FindById<ContainerNode>("ladder");
            BigWinRackNode = _rootNode.FindById<ControlNode>("big_win");
            ItemFlyNode = _rootNode.FindById<ControlNode>("item_fly");
            // LivesIndicators and the timer lookup below search the rootNode parameter, while the
            // other lookups use _rootNode.
            LivesIndicators = new LivesIndicators(rootNode);

            var timerRoot = rootNode.FindById<IControlComponentHolder>("timer_states");
            // The timer node is optional. Without it, _timer stays null, TimerDurationMs stays 0,
            // and the second-state count stays 0.
            if (timerRoot != null)
            {
                _timer = new TimerComponent(timerRoot);
                TimerDurationMs = _timer.GetTimerDurationMs(out _timerSecondStatesCount);
            }

            _hosSoundPlayer = featureModsSoundPlayerProvider.Provide(BingoModifiers.HeartsOrSpades);
            // The filter accepts only ParamEvent<string> events whose parameter equals
            // "card_opened" exactly (ordinal comparison) and rejects every other event type or
            // text.
            var filter = new NodeEventCallbackFilter(e => 
            {
                if(!(e is ParamEvent<string> paramEvent))
                {
                    return false;
                }

                return paramEvent.Param.Equals("card_opened", StringComparison.Ordinal);
            });
            _cardStack.EventFilters.Add(filter);
            filter.EventPosted += _ => CardOpened.Invoke();

            _progressBarNode = _rootNode.FindById<IControlComponentHolder>("coins_box");
            IndicatorsNode = _rootNode.FindById<ContainerNode>("indicators");
            _progressBarIndicators = IndicatorsNode.FindByIndexFormat<ControlNode>("indicator{0}")
                .ToList();
            // Every indicator gets the same handler, so a coin event from any one of them raises
            // ReadyToFly.
            _progressBarIndicators.ForEach(i => i.AddEventHandler("start_fly_next_coin", OnStartFlyNextCoin));
            _levels = _rootNode.FindByIndexFormat<ControlNode>("level_{0}").ToList();
        }

        public ILivesIndicators LivesIndicators { get; }
        public ContainerNode LadderNode { get; }
        public ContainerNode BigWinRackNode { get; }
        public ContainerNode IndicatorsNode { get; }
        public ContainerNode ItemFlyNode { get; }
        public float TimerDurationMs { get; }
        public IReadOnlyList<ButtonNode> Buttons => _buttons;

        public override Task ShowAnimatedAsync()
        {
            // The task finishes when the fade-in action, driven by the game's frame pulse,
            // completes.
            return ActionUtils.StartActionAsync(new FadeInAction(Content, ShowDuration), Content.Game.FramePulse);
        }

        public override Task HideAnimatedAsync()
        {
            // Hiding has no animation and completes at once.
            return Task.CompletedTask;
        }

        public AbstractAction GetEnableButtonsAction()
        {
            // The buttons are enabled and set to "up" first, and only then does the sequence wait
            // for the arrows' "play" state. The buttons are therefore clickable while the arrows
            // are still animating.
            return new SequenceInterval(new FuncIntervalAction(() =>
            {
                _buttons.ForEach(button =>
                {
                    button.Disabled = false;
                    button.ToState("up");
                });
            }), _animatedArrows.ChangeStateAndWait("play"));
        }

        public AbstractAction GetDisableButtonsAction()
        {
            // The buttons are disabled before the arrows hide, so no click gets through during the
            // hide animation.
            return new SequenceInterval(new FuncIntervalAction(() =>
            {
                _buttons.ForEach(button => button.Disabled = true);
            }), _animatedArrows.ChangeStateAndWait("hide"));
        }

        /// <summary>
        /// Does nothing when there is no timer node, like ShowTimeWarningAsync.
        /// </summary>
        public AbstractAction GetTimerResetAction()
        {
            return new FuncIntervalAction(() => _timer?.ResetAsync());
        }

        public Task OnItemPickedAsync(AbstractButtonNode button)
        {
            // The press is shown only through the button's "click" state, with nothing awaited.
            button.ToState("click");
            return Task.CompletedTask;
        }

        public AbstractAction GetShowJokerAction()
        {
            return ChangeCardStackState("jocker");
        }

        public AbstractAction GetWrongCardAction(int clickedCardId)
        {
            // The state name is built from the id. For example, clickedCardId 2 gives
            // "card_2_wrong", after which the stack returns to "default".
            return ChangeCardStackState($"card_{clickedCardId}_wrong");
        }

        public AbstractAction GetRightCardAction(int clickedCardId)
        {
            return ChangeCardStackState($"card_{clickedCardId}_right");
        }

        public async Task ShowTimeWarningAsync(CancellationToken token)
        {
            if (_timer == null)
            {
                return;
            }

            await _timer.ShowTimerAsync();
            _hosSoundPlayer.PlaySound("sound_mg_timer");
            // Cancelling the token stops the looping timer sound. If the token is already
            // cancelled, Register runs the callback at once, so the sound stops before the check
            // below returns.
            token.Register(() => _hosSoundPlayer.StopSound("sound_mg_timer"));

            if (token.IsCancellationRequested)
            {
                return;
            }
            // Counts down using the number of second states read from the timer node in the
            // constructor.
            await _timer.StartTimerAsync(token, _timerSecondStatesCount);
        }

        public void HideProgressBar()
        {
            _progressBarNode.ToState("hidden");
        }

        public void MinimizeProgressBar()
        {
            _progressBarNode.ToState("hide_box");
        }

        public void SetOnProgressBarIndicatorsState(int count)
        {
            // Turns on the first count indicators. For example, count 3 sets indicators 0, 1 and 2
            // to "on".
            SetIndicatorsState(0, count, "on");
        }

        public void HighlightLevels(int count)
        {
            // count must not exceed the number of level nodes, because the loop indexes _levels
            // directly from 0.
            for (var i = 0; i < count; i++)
            {
                _levels[i].ToState("on");
            }
        }

        public void SwitchOffLevelHighlighting(int index)
        {
            // The index is zero-based in the order the level_{0} lookup returned the nodes.
            _levels[index].ToState("off");
        }

        public void SetCompleteFlyProgressBarIndicatorState(int index)
        {
            SetIndicatorsState(index, 1, "complete_fly");
        }

        public void SetFlyProgressBarIndicatorState(int index)
        {
            SetIndicatorsState(index, 1, "fly");
        }

        public AbstractNode GetProgressBarIndicator(int index)
        {
            return _progressBarIndicators[index];
        }

        private AbstractAction ChangeCardStackState(string state)
        {
            // The sequence plays the requested state, waits, then goes back to "default" and waits
            // again. A later card result therefore starts from the default state.
            return new Sequence(_cardStack.ChangeStateAndWait(state), _cardStack.ChangeStateAndWait("default"));
        }

        private void SetIndicatorsState(int startIndex, int count, string state)
        {
            // startIndex + count must stay within the indicator list.
            for (var i = startIndex; i < startIndex + count; i++)
            {
                _progressBarIndicators[i].ToState(state);
            }
        }

        private void OnStartFlyNextCoin(Monosyne.Events.Event obj)
        {
            // The event's content is ignored. Only the fact that a coin is ready is passed on.
            ReadyToFly.Invoke();
        }
    }
}
