/*
 * Drives the multiboard dashboard: lap counter texts, a header whose state depends on a lap count,
 * a numeric progress bar, and state holders for the lap, progress, end-explosion and
 * mission-change animations. Every node is looked up by id once in the constructor and reused
 * afterwards. The Set methods and ChangeMission change text, values or state at once. The
 * Get...Action methods return interval actions, which the caller can combine and sequence.
 */
using BB.Features.Dice.Common.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Multiboard.Views.Components
{
    internal class MultiboardDashboardComponent : DashboardComponentBase, IMultiboardDashboardComponent
    {
        private readonly AbstractTextRendererNode _currentLapTextNode;
        private readonly AbstractTextRendererNode _totalLapsTextNode;
        private readonly AbstractTextRendererNode _headerTextNode;
        private readonly ProgressBarNode _progressBarNode;
        private readonly IControlComponentHolder _lapsStates;
        private readonly IControlComponentHolder _headerStates;
        private readonly IControlComponentHolder _progressBarStates;
        private readonly IControlComponentHolder _endExplosionStates;
        private readonly IControlComponentHolder _dashboardStates;

        public MultiboardDashboardComponent(AbstractNode rootNode) :
            base(rootNode)
        {
            _dashboardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dashboard_cont");
            _currentLapTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("current_lap_tf");
            _totalLapsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("laps_tf");
            _headerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("instruction");
            _progressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _lapsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tf_lap_cont");
            _headerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("instruction_cont");
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_states");
            _endExplosionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("end_explosion");
            LapsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("gate_fly_end");
        }

        public ContainerNode LapsPlaceholder { get; }

        /// <summary>
        /// The bar's range is read back as float from its numeric model, which SetMissionProgress
        /// fills from ints.
        /// </summary>
        public float ProgressBarMaxValue => _progressBarNode.Numeric.Max;

        public float ProgressBarMinValue => _progressBarNode.Numeric.Min;

        public AbstractIntervalAction GetChangeProgressAction(float value, int durationMs)
        {
            // Builds an animation that moves the bar to value over durationMs with linear
            // interpolation. For example, a move from 40 to 80 over 400 ms is at 60 after 200 ms.
            return new AnimateProgressBarValueAction(_progressBarNode, value, durationMs, Monosyne.Utils.MathHelper.LinearFloatInterpolationDelegate);
        }

        public AbstractIntervalAction GetChangeLapAction()
        {
            // Uses the lap counter's "anim" state; the lap numbers themselves change only through
            // SetLapsProgress.
            return _lapsStates.ChangeStateAndWait("anim");
        }

        public AbstractIntervalAction GetChangeProgressBlinkAction()
        {
            return _progressBarStates.ChangeStateAndWait("increment");
        }

        public AbstractIntervalAction GetFillProgressAction()
        {
            // Uses the same progress-bar holder as the blink action, with the "complete" state
            // instead of "increment".
            return _progressBarStates.ChangeStateAndWait("complete");
        }

        public AbstractIntervalAction GetEndExplosionAction()
        {
            return _endExplosionStates.ChangeStateAndWait("end_explosion");
        }

        public void SetLapsProgress(int currentLap, int totalLaps)
        {
            // Both counts are formatted with ToCommaSeparatedString, and nothing here checks
            // currentLap against totalLaps.
            _currentLapTextNode.SetText(currentLap.ToCommaSeparatedString());
            _totalLapsTextNode.SetText(totalLaps.ToCommaSeparatedString());
        }

        public void SetMissionProgress(int currentValue, int minValue, int maxValue)
        {
            // Numeric.SetValues takes min, current and max in that order, unlike this method's
            // parameters, and currentValue is passed without clamping.
            _progressBarNode.Numeric.SetValues(minValue, currentValue, maxValue);
        }

        public void SetHeader(int lapsCount)
        {
            // ToQuantity picks between the "singular" and "plural" state names from lapsCount. The
            // count itself is written to the separate header text node.
            _headerStates.ToState(lapsCount.ToQuantity("singular", "plural"));
            _headerTextNode.SetText(lapsCount.ToCommaSeparatedString());
        }

        public void ChangeMission()
        {
            // Switches the whole dashboard container to its "update" state without waiting, and
            // touches no text or bar value.
            _dashboardStates.ToState("update");
        }
    }
}
