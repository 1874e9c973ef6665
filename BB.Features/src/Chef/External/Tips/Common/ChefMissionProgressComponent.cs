/*
 * Keeps every mission progress bar and "value/max" label in sync, and builds an animation that
 * raises progress one star at a time. SetupProgress sets the static starting point.
 * GetProgressAnimationAction plays a bingo-signs state in parallel with a sequence that first
 * waits for the signs to appear, then shows each star and advances the bars and text to that
 * star's value.
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefMissionProgressComponent : IChefMissionProgressComponent
    {
        // Nodes
        private readonly IReadOnlyList<ProgressBarNode> _progressBars;
        private readonly IReadOnlyList<AbstractTextRendererNode> _progressTexts;
        private readonly IControlComponentHolder _bingoSignsStates;
        private readonly float _bingoSignsAppearingDuration;
        private readonly Dictionary<int, ControlNode> _progressItemsStates;

        public ChefMissionProgressComponent(ContainerNode rootNode)
        {
            // All nodes sharing these ids are collected, so every bar and label is updated
            // together.
            _progressBars = rootNode.FindAllById<ProgressBarNode>("mission_pbar");
            _progressTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_progress");
            _bingoSignsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_signs_anim");
            // The wait inserted before the first star, taken from the "show_duration" state of the
            // bingo signs.
            _bingoSignsAppearingDuration = _bingoSignsStates.FindStateDuration("show_duration");
            // Star nodes keyed by index. Every value that gets animated must exist as a key here,
            // or the lookup fails.
            _progressItemsStates = rootNode.FindIndexed<ControlNode>("stars_fx_");
        }

        /// <summary>
        /// Selects the bar layout by maximum, for example "count_5" when maxValue is 5, and then
        /// sets the numeric to 0, value and maxValue on each bar.
        /// </summary>
        public void SetupProgress(int value, int maxValue)
        {
            SetProgressText(value, maxValue);

            var maxState = $"count_{maxValue}";
            foreach (var progressBar in _progressBars)
            {
                progressBar.ToState(maxState);
                progressBar.Numeric.SetValues(0, value, maxValue);
            }
        }

        /// <summary>
        /// The bingo state is named by the gain: going from 2 to 5 plays "bingo_3". Stars start at
        /// fromValue + 1, so here stars 3, 4 and 5 are animated.
        /// </summary>
        public AbstractAction GetProgressAnimationAction(int fromValue, int toValue, int maxValue)
        {
            return new Parallel(
                _bingoSignsStates.ChangeStateAndWait($"bingo_{toValue - fromValue}"),
                GetProgressIncreaseAction(fromValue + 1, toValue, maxValue)
            );
        }

        /// <summary>
        /// Returns an empty action when there is nothing to raise, for example when the animation
        /// starts and ends at the same value (fromValue + 1 is then greater than toValue).
        /// </summary>
        private AbstractAction GetProgressIncreaseAction(int fromValue, int toValue, int maxValue)
        {
            if (fromValue > toValue)
            {
                return EmptyAction.Instance;
            }
            
            var actions = new List<AbstractAction>{new EmptyIntervalAction(_bingoSignsAppearingDuration)};
            for (var i = fromValue; i <= toValue; i++)
            {
                actions.Add(GetProgressItemAnimateAction(i, maxValue));
            }

            return new Sequence(actions.ToArray());
        }

        /// <summary>
        /// The bar and text move to this value only after the star's "show" state has finished.
        /// </summary>
        private AbstractAction GetProgressItemAnimateAction(int value, int maxValue)
        {
            return new Sequence(
                _progressItemsStates[value].ChangeStateAndWait("show"),
                new FuncAction(() => SetProgress(value, maxValue))
            );
        }

        private void SetProgress(int value, int maxValue)
        {
            SetProgressText(value, maxValue);
            foreach (var progressBar in _progressBars)
            {
                progressBar.Numeric.Value = value;
            }
        }

        private void SetProgressText(int value, int maxValue)
        {
            _progressTexts.SetText($"{value}/{maxValue}");
        }
    }
}
