/*
 * Wraps one interval action in an ActionActivator bound to a frame pulse. Each interpolation
 * method builds an InterpolateIntervalAction for float, Vector2D, int or long values, sends its
 * value changes to the caller's callback and its end to Done, and installs it as the activator's
 * action. Start, Stop and End then act on the last action installed, and AnimateAsync turns one
 * run into a Task.
 */
using System;
using System.Threading.Tasks;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.MonosyneExt.Utils
{
    public class Animator : IDisposable
    {
        /// <summary>
        /// Holds the single action being run; each interpolation call replaces it.
        /// </summary>
        private readonly ActionActivator _activator;

        public event Action Done = () => {};

        public Animator(IFramePulse pulser)
        {
            _activator = new ActionActivator(pulser, null);
        }

        public void LinearInterpolation(float time,
                                        float from, float to,
                                        Action<float> action, Func<float, float> timeFunc = null)
        {
            var a = new InterpolateIntervalAction<float>()
                .WithParameters(time, from, to, MathHelper.LinearInterpolation);
            // A timeFunc is applied only when one is given; otherwise the action's timing is left
            // as built.
            if (timeFunc != null)
                a.WithTimeFunction(timeFunc);
            // The lambda reads Done each time it is raised, so handlers added to Done later are
            // still called.
            a.Done += () => Done();
            a.ValueChange += action;

            _activator.Action = a;
        }

        public void LinearInterpolation(float time,
                                        Vector2D from, Vector2D to,
                                        Action<Vector2D> action, Func<float, float> timeFunc = null)
        {
            var a = new InterpolateIntervalAction<Vector2D>()
                .WithParameters(time, from, to, Vector2D.LinearInterpolationDelegate);
            if (timeFunc != null)
                a.WithTimeFunction(timeFunc);
            a.Done += () => Done();
            a.ValueChange += action;

            _activator.Action = a;
        }

        public void LinearDiscreteInterpolation(float time,
                                                int from, int to,
                                                Action<int> action, Func<float, float> timeFunc = null)
        {
            var a = new InterpolateIntervalAction<int>()
                .WithParameters(time, from, to, MathHelper.LinearIntInterpolationDelegate);
            if (timeFunc != null)
                a.WithTimeFunction(timeFunc);
            a.Done += () => Done();
            a.ValueChange += action;

            _activator.Action = a;
        }

        public void LinearDiscreteInterpolation(float time,
                                                long from, long to,
                                                Action<long> action, Func<float, float> timeFunc = null)
        {
            var a = new InterpolateIntervalAction<long>()
                .WithParameters(time, from, to, MathHelper.LinearLongInterpolationDelegate);
            if (timeFunc != null)
                a.WithTimeFunction(timeFunc);
            a.Done += () => Done();
            a.ValueChange += action;

            _activator.Action = a;
        }

        public void Start()
        {
            _activator.Start();
        }

        public void Stop()
        {
            _activator.Stop();
        }

        public void End()
        {
            // End is forwarded only while the activator reports it started, so calling it on an
            // idle Animator does nothing.
            if (_activator.Started) _activator.End();
        }

        public void Dispose()
        {
            // Disposing does no more than Stop, so handlers on the Animator's own Done are not
            // cleared.
            Stop();
        }
    }

    public static class AnimatorExtensions
    {
        public static Task AnimateAsync(this Animator animator)
        {
            // The task is hooked to Done before Start, so a Done raised while starting still
            // reaches it.
            var task = TaskUtils.FromEvent(a => animator.Done += a, a => animator.Done -= a);
            animator.Start();
            return task;
        }
    }
}
