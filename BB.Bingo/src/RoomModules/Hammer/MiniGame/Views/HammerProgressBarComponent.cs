/*
 * Drives the hammer progress meter. The constructor finds the counter text, the main progress bar,
 * an optional disabled bar and the win, availability and pop state holders. It optionally wraps
 * two rewards components and initialises the bars to wonItems out of totalItems. Afterwards
 * SetProgress jumps straight to a value, GetIncreaseProgressAction returns an animated increase,
 * GetBigWinAction plays the win state, and Disable switches to the disabled look. Disable also
 * picks an availability state whose name encodes a set of flags.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public class HammerProgressBarComponent : IHammerProgressBarComponent
    {
        private const int EggTextAnimationDurationMs = 600;
        private const string CounterId = "counter";
        private const string RewardTextNodeId = "value_tf";
        private const string ProgressId = "meter_progress";
        private const string DisabledProgressId = "disabled_meter_progress";
        private const string WinStatesId = "meter2_idle";
        private const string PopStatesId = "idle_cont";
        private const string AvailableStatesId = "available_states";
        private const string TargetId = "target";

        private const string WinState = "win";
        private const string DisabledState = "disable";
        private const string PopState = "pop";

        /// <summary>
        /// Used both as the denominator in the "won/total" text and as the maximum of both bars.
        /// </summary>
        private readonly int _totalItems;

        private readonly ProgressBarNode _progress;
        private readonly IControlComponentHolder _winStates;
        private readonly IControlComponentHolder _availableStates;
        private readonly ProgressBarNode _progressDisabled;

        private readonly AbstractNode _counter;
        private readonly IControlComponentHolder _popStates;
        private readonly AbstractTextRendererNode _progressTextNode;

        public HammerProgressBarComponent(AbstractNode rootNode, int wonItems, int totalItems, bool withRewardsComponent)
        {
            _totalItems = totalItems;
            _counter = rootNode.FindById<ContainerNode>(CounterId);
            _progress = rootNode.FindById<ProgressBarNode>(ProgressId);
            _progressDisabled = rootNode.FindById<ProgressBarNode>(DisabledProgressId);
            _winStates = rootNode.FindById<IControlComponentHolder>(WinStatesId);
            _availableStates = rootNode.FindById<IControlComponentHolder>(AvailableStatesId);
            _popStates = rootNode.FindById<IControlComponentHolder>(PopStatesId);
            _progressTextNode = _counter.FindById<AbstractTextRendererNode>(RewardTextNodeId);

            FlamesPlaceholder = rootNode.FindById<ControlNode>(TargetId);
            if (withRewardsComponent)
            {
                GrandRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
                WinAnimationGrandRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("win_rewards_states");
            }

            SetupProgress(wonItems);
        }

        public ControlNode FlamesPlaceholder { get; }

        /// <summary>
        /// Both rewards components stay null unless the constructor's withRewardsComponent is true.
        /// </summary>
        public IRewardsComponent GrandRewardsComponent { get; }
        public IRewardsComponent WinAnimationGrandRewardsComponent { get; }

        /// <summary>
        /// Updates only the main bar and text; the disabled bar keeps the value it was given at
        /// setup.
        /// </summary>
        public void SetProgress(int value)
        {
            _progressTextNode.SetText($"{value}/{_totalItems}");
            _progress.Numeric.Value = value;
        }

        /// <summary>
        /// Everything runs inside one Parallel. The text jumps to endValue immediately, while the
        /// bar animates linearly to endValue over the pop state's duration alongside the pop state
        /// switch. The 600 ms empty interval delays none of these; it only makes the whole action
        /// last at least that long.
        /// </summary>
        public AbstractAction GetIncreaseProgressAction(int startValue, int endValue)
        {
            var popDuration = _popStates.FindStateDuration(PopState);
            return new Sequence(
                new Parallel(
                    new FuncAction(() => { _progressTextNode.SetText($"{endValue}/{_totalItems}"); }),
                    new EmptyIntervalAction(EggTextAnimationDurationMs),
                    new Parallel(
                        new AnimateProgressBarValueAction(_progress, endValue, popDuration,
                            MathHelper.LinearFloatInterpolationDelegate),
                        new FuncAction(() => _popStates.ToState(PopState))
                    )
                ));
        }

        public AbstractAction GetBigWinAction()
        {
            return _winStates.ChangeStateAndWait(WinState);
        }

        public void Disable(Dictionary<int, bool> progressBarAvailability)
        {
            // The win holder also carries the disabled look, so Disable replaces whatever win
            // state is showing.
            _winStates.ToState(DisabledState);
            _availableStates.ToState(GetAvailableModesState(progressBarAvailability));
        }

        /// <summary>
        /// Builds "state_" plus one digit per entry in the dictionary's enumeration order, with no
        /// sorting by key. For example, entries {1: true, 2: false, 3: true} give "state_101".
        /// </summary>
        private static string GetAvailableModesState(Dictionary<int, bool> progressBarAvailability)
        {
            var sb = new StringBuilder("state_");

            foreach (var isAvailable in progressBarAvailability)
            {
                sb.Append(isAvailable.Value ? "1" : "0");
            }

            return sb.ToString();
        }

        /// <summary>
        /// The text and the main bar are set once here, so the meter shows the starting count
        /// before any animation runs.
        /// </summary>
        private void SetupProgress(int wonItems)
        {
            _counter.FindById<AbstractTextRendererNode>(RewardTextNodeId).SetText($"{wonItems}/{_totalItems}");

            // Max is set from the total so that wonItems is shown as a fraction of it.
            _progress.Numeric.Max = _totalItems;
            _progress.Numeric.Value = wonItems;
            // The disabled bar is optional in the layout; when present, it mirrors the same range
            // and starting value.
            if (_progressDisabled != null)
            {
                _progressDisabled.Numeric.Max = _totalItems;
                _progressDisabled.Numeric.Value = wonItems;
            }

        }
    }
}
