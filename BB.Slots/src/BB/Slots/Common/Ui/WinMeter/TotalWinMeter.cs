/*
 * Drives one or more total-win meters in step. Each meter container gives a progress bar, a text
 * node and an optional check node, and every setter writes to all of them. AnimateProgress
 * interpolates from "from" to "to" over duration with an Animator on the frame pulse, updating the
 * amount and the bar. When "to" reaches the goal, the meters go to the "win" state and are checked
 * once the animation ends. AnimateProgressAsync starts the same animation and returns a wait of
 * the duration, plus the win length when the goal is reached.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.WinMeter
{
    internal class TotalWinMeter : ITotalWinMeter
    {
        private const string WinState = "win";
        private const int DefaultWinDuration = 1000;

        private readonly Animator _animator;
        private readonly IFramePulse _framePulse;
        private readonly ControlNode[] _meterControls;
        private readonly ControlNode[] _checks;
        private readonly ProgressBarNode[] _progressBars;
        private readonly AbstractTextRendererNode[] _texts;
        private readonly int _winDuration;

        public TotalWinMeter(IFramePulse framePulse, params ContainerNode[] meterContainers)
        {
            // Only containers that are ControlNode join this list, which sets the win timing and
            // the win state; the others still get a bar and a text.
            _meterControls = meterContainers.OfType<ControlNode>().ToArray();
            _progressBars = new ProgressBarNode[meterContainers.Length];
            _texts = new AbstractTextRendererNode[meterContainers.Length];
            _checks = new ControlNode[meterContainers.Length];

            for (var index = 0; index < meterContainers.Length; index++)
            {
                var meterContainer = meterContainers[index];

                // First throws when a container has no ProgressBarNode, so each container must
                // hold one.
                _progressBars[index] = meterContainer.FindByType<ProgressBarNode>().First();
                // The text and check may be missing; the setters skip them with null checks.
                _texts[index] = meterContainer.FindById<AbstractTextRendererNode>("tf_total_win_meter");
                _checks[index] = meterContainer.FindById<ControlNode>("check");
            }

            foreach (var meters in _meterControls)
            {
                // Takes the longest "win" state duration among the meters.
                _winDuration = Math.Max(_winDuration, (int)meters.FindStateDuration(WinState));
            }

            if (_winDuration == 0)
            {
                // Used when no meter has a win state or none is a ControlNode.
                _winDuration = DefaultWinDuration;
            }

            _framePulse = framePulse;
            _animator = new Animator(_framePulse);
        }

        public void SetAmount(float amount)
        {
            foreach (var text in _texts)
            {
                text?.ChangeText(((int) amount).ToCommaSeparatedString());
            }
        }

        public void SetProgress(float value, float goal)
        {
            foreach (var progressBarNode in _progressBars)
            {
                progressBarNode.Numeric.SetValues(0f, value, goal);
            }
        }

        public void ToggleChecked(bool isChecked)
        {
            foreach (var check in _checks)
            {
                check?.ToState(isChecked ? "checked" : "unchecked");
            }
        }

        public void AnimateProgress(float from, float to, float goal, float duration)
        {
            // Stops any running animation before the new one is set up.
            _animator.Stop();
            Action<float> animatedAction;

            // Already at or past the goal, the bar is full and checked, and only the amount
            // counts: from 500 to 800 with goal 400 sets the bar to 800 of 800 and counts the text
            // from 500 to 800.
            if (from >= goal)
            {
                SetProgress(to, to);
                SetAmount(to);
                ToggleChecked(true);
                animatedAction = SetAmount;
            }
            else
            {
                // The scale grows to "to" when it passes the goal, and the bar starts at the same
                // fraction: from 100, goal 200, to 300 gives a scale of 300 and a bar at 150.
                var finalGoal = Math.Max(to, goal);
                SetProgress(from / goal * finalGoal, finalGoal);
                ToggleChecked(false);
                animatedAction = (f) =>
                {
                    SetAmount(f);
                    SetProgress(f, finalGoal);
                };
            }

            // The handler removes itself, so the win fires once and later animations do not
            // trigger it again.
            if (to >= goal)
            {
                Action winAction = null;
                // Declared as null first so the lambda can name itself when it unsubscribes.
                winAction = (() =>
                {
                    TriggerWin();
                    ToggleChecked(true);
                    _animator.Done -= winAction;
                });

                _animator.Done += winAction;
            }

            _animator.LinearInterpolation(duration, from, to, animatedAction);

            _animator.Start();
        }

        public Task AnimateProgressAsync(float from, float to, float goal, float duration)
        {
            AnimateProgress(from, to, goal, duration);

            // Duration 2000 with a win length of 1000 and "to" at the goal gives a wait of 3000.
            var actionDelay = (int) (duration);

            if (to >= goal)
            {
                actionDelay += _winDuration;
            }

            return GameTimer.Wait(actionDelay, _framePulse);
        }

        public void Dispose()
        {
            _animator.DisposeIfNotNull();
        }

        private void TriggerWin()
        {
            foreach (var control in _meterControls)
            {
                control.ToState(WinState);
            }
        }
    }
}
