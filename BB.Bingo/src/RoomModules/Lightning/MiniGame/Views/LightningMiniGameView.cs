/*
 * Binds the Lightning mini game's main scene. The constructor resolves placeholders, panels,
 * counters and lighting nodes by id, builds the spin button and character components, and relays
 * two scene events as ReadyToUpdateRespinsCount and ReadyToPopGrandTotalPanel. A jackpot widget
 * view is attached later through SetJackpotWidgetView, and the progress-bar calls are forwarded to
 * it, so that attach call must come first. The remaining methods move single nodes between named
 * states or write amounts and counts into text nodes. The methods that return Task hand back the
 * state transition so that callers can await it before the next step.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningMiniGameView : BingoMiniGameViewBase, ILightningMiniGameView
    {
        [NotNull]
        private readonly IControlComponentHolder _totalPanelStates;

        [NotNull]
        private readonly AbstractTextRendererNode _spinCounterText;

        [NotNull]
        private readonly IControlComponentHolder _instructionStates;

        [NotNull]
        private readonly IControlComponentHolder _slotLightingStates;

        [NotNull]
        private readonly ControlNode _widgetPlaceholder;

        [NotNull]
        private readonly IControlComponentHolder _spinCounterStates;

        [NotNull]
        private readonly AbstractTextRendererNode _totalPanelText;

        [NotNull]
        private readonly IControlComponentHolder _grandWinStates;

        [NotNull]
        private readonly AbstractTextRendererNode _grandWinText;

        [NotNull]
        private readonly ContainerNode _winPlaceholder;

        /// <summary>
        /// Set only by SetJackpotWidgetView, so it is null until that call.
        /// </summary>
        [NotNull]
        private ILightningMiniGameJackpotWidgetView _jackpotWidgetView;

        /// <summary>
        /// Both events start with an empty handler, so the scene callbacks can raise them without a
        /// null check even when nobody has subscribed.
        /// </summary>
        public event Action ReadyToUpdateRespinsCount = () => { };
        public event Action ReadyToPopGrandTotalPanel = () => { };

        public LightningMiniGameView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            ProgressBarIndicatorTargetNode = rootNode.FindById<ControlNode>("fly_target_1");
            TotalPanelRewardPlaceholder = rootNode.FindById<ContainerNode>("panel_reward_origin");

            SpinButtonComponent = new LightningButtonWithTimerComponent(rootNode.FindById<ContainerNode>("spin_button_cont"));

            RewardsLayerPlaceholder = rootNode.FindById<ContainerNode>("static_symbols_layer");
            FlyRewardsToTotalPanelPlaceholder = rootNode.FindById<ContainerNode>("fly_to_total_symbols_layer");

            Character = new LightningCharacterComponent(_rootNode.FindById<ContainerNode>("character"));

            _totalPanelStates = rootNode.FindById<IControlComponentHolder>("total_panel");

            _totalPanelText = rootNode.FindById<AbstractTextRendererNode>("total_panel_tf");

            _spinCounterText = rootNode.FindById<AbstractTextRendererNode>("count_tf");

            _instructionStates = rootNode.FindById<IControlComponentHolder>("instruction");

            _slotLightingStates = rootNode.FindById<IControlComponentHolder>("slot_vfx");

            _widgetPlaceholder = _rootNode.FindById<ControlNode>("minigame_widget_ph");

            _grandWinText = rootNode.FindById<AbstractTextRendererNode>("grand_animation_tf");

            _winPlaceholder = rootNode.FindById<ContainerNode>("win_animation_ph");

            var counterNode = _rootNode.FindById<ControlNode>("spin_counter");
            // The spin_counter node's change_count scene event is relayed as
            // ReadyToUpdateRespinsCount, so subscribers can time SetRespinsCount to the scene's
            // signal.
            counterNode.AddEventHandler("change_count", e =>
            {
                ReadyToUpdateRespinsCount();
            });
            // The same node acts as the state holder for the pop, pop_reset and hide states.
            _spinCounterStates = counterNode;

            var grandAnimNode = _rootNode.FindById<ControlNode>("grand_animation");
            // The start_increase event of grand_animation is relayed as ReadyToPopGrandTotalPanel.
            // ShowGrandWinAsync plays states on this same node.
            grandAnimNode.AddEventHandler("start_increase", e =>
            {
                ReadyToPopGrandTotalPanel();
            });
            _grandWinStates = grandAnimNode;
        }

        public ILightningButtonWithTimerComponent SpinButtonComponent { get; }

        public ILightningCharacterComponent Character { get; }

        [NotNull]
        public ContainerNode TotalPanelRewardPlaceholder { get; }

        [NotNull]
        public ControlNode ProgressBarIndicatorTargetNode { get; }

        [NotNull]
        public ContainerNode RewardsLayerPlaceholder { get; }

        [NotNull]
        public ContainerNode FlyRewardsToTotalPanelPlaceholder { get; }

        /// <summary>
        /// There is no show or hide animation here. Both methods return an already completed task,
        /// so awaiting callers continue at once.
        /// </summary>
        public override Task ShowAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds the widget to the placeholder and keeps it for forwarding. The two forwarding
        /// methods below throw NullReferenceException if they are called before this.
        /// </summary>
        public void SetJackpotWidgetView([NotNull] ILightningMiniGameJackpotWidgetView view)
        {
            _widgetPlaceholder.AddWithScaling(view);
            _jackpotWidgetView = view;
        }

        public AbstractNode GetProgressBarIndicatorNode(int indicatorIndex)
        {
            return _jackpotWidgetView.GetProgressBarIndicatorNode(indicatorIndex);
        }

        public void DeactivateProgressBarIndicator(int indicatorIndex)
        {
            _jackpotWidgetView.DeactivateProgressBarIndicator(indicatorIndex);
        }

        /// <summary>
        /// Reward items use two fly targets: an intermediate fly_target_2_{rewardIndex} node and a
        /// final group_{position} node. Both are looked up by id on each call.
        /// </summary>
        public AbstractNode GetIntermediateFlyRewardItemNode(int rewardIndex)
        {
            return _rootNode.FindById<AbstractNode>($"fly_target_2_{rewardIndex}");
        }

        public ControlNode GetDestinationFlyRewardItemNode(int position)
        {
            return _rootNode.FindById<ControlNode>($"group_{position}");
        }

        public void ShowTotalPanel()
        {
            _totalPanelStates.ToState("appear");
        }

        public void HideTotalPanel()
        {
            _totalPanelStates.ToState("hide");
        }

        /// <summary>
        /// The two pop variants differ only in the state they play on the total panel, and both
        /// return the transition task.
        /// </summary>
        public Task PopTotalPanelAsync()
        {
            return _totalPanelStates.ToStateAsync("pop");
        }

        public Task PopGrandTotalPanelAsync()
        {
            return _totalPanelStates.ToStateAsync("pop_grand");
        }

        public void SetTotalPanelWinAmount(long amount)
        {
            _totalPanelText.SetText(amount.ToCommaSeparatedString());
        }

        public void SetRespinsCount(int count)
        {
            _spinCounterText.ChangeText(count.ToString());
        }

        /// <summary>
        /// isReset true plays pop_reset and false plays pop. The number itself is set separately
        /// through SetRespinsCount.
        /// </summary>
        public void PopRespinsCounter(bool isReset)
        {
            _spinCounterStates.ToState(isReset ? "pop_reset" : "pop");
        }

        public void ShowInstruction()
        {
            _instructionStates.ToState("show");
        }

        public void HideInstruction()
        {
            _instructionStates.ToState("hide");
        }

        /// <summary>
        /// All the lighting methods drive the single slot_vfx holder, so each call replaces
        /// whichever lighting state was set before.
        /// </summary>
        public void SwitchOffSlotLighting()
        {
            _slotLightingStates.ToState("off");
        }

        public void IndicateEndSpin()
        {
            _slotLightingStates.ToState("end_spin");
        }

        public void IndicateGrandEndSpin()
        {
            _slotLightingStates.ToState("end_spin_grand");
        }

        public void SwitchReverseSlotLightning()
        {
            _slotLightingStates.ToState("reverse");
        }

        public void SwitchDefaultSlotLightning()
        {
            _slotLightingStates.ToState("default");
        }

        /// <summary>
        /// Puts the view into the same placeholder that holds the jackpot widget.
        /// </summary>
        public void SetJackpotWinView(IContentView view)
        {
            _widgetPlaceholder.AddWithScaling(view);
        }

        public Task HideRespinsCounterAsync()
        {
            return _spinCounterStates.ToStateAsync("hide");
        }

        public Task ShowGrandWinAsync(long amount)
        {
            // The amount is written before the play state starts, so it is already in place when
            // the animation shows it.
            _grandWinText.SetText(amount.ToCommaSeparatedString());
            return _grandWinStates.ToStateAsync("play");
        }

        public void SetWinView(ILightningMiniGameWinView winView)
        {
            // Unlike the other placeholders, this one takes the win view through AddChild, without
            // AddWithScaling.
            _winPlaceholder.AddChild(winView);
        }
    }
}
