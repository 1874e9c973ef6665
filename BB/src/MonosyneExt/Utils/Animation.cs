/*
 * Drives a tween of a T value from frame pulses. Each pulse adds its elapsed time, the total
 * divided by the duration gives a ratio, and the easing function maps start value, change and
 * ratio to the value that Updated raises. At a ratio of 1 or more it unsubscribes, resets the
 * time, raises Updated for exactly 1 and then raises Finished.
 */
using System;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;

namespace BB.MonosyneExt.Utils
{
    public class Animation<T> : IDisposable
    {
        private readonly T _x0;
        private readonly T _dx;
        private readonly float _duration;

        private readonly Func<T, T, float, T> _easing;

        private readonly IFramePulse _framePulse;

        private float _elapsed;

        public event Action<T> Updated = _ => { };
        public event Action Finished = () => { };

        public Animation(IFramePulse framePulse, T x0, T dx, float duration, Func<T, T, float, T> easing)
        {
            _framePulse = framePulse;

            _x0 = x0;
            _dx = dx;
            _duration = duration;
            _easing = easing;
        }

        public bool Active => _elapsed > 0.0f;

        public void Start()
        {
            // Removing first stops a repeat Start from subscribing twice; _elapsed is kept, so a
            // restart continues from the time already run.
            _framePulse.FramePulsate -= OnFramePulse;
            OnUpdated(0.0f);
            _framePulse.FramePulsate += OnFramePulse;
        }

        public Task StartAsync()
        {
            var task = TaskUtils.FromEvent(e => Finished += e, e => Finished -= e);
            Start();
            return task;
        }

        public void Stop()
        {
            _framePulse.FramePulsate -= OnFramePulse;
            // Finished is raised only once a pulse has added time.
            if (_elapsed > 0.0f)
                OnFinished();
        }

        public void Dispose()
        {
            _framePulse.FramePulsate -= OnFramePulse;
        }

        private void OnFramePulse(float elapsed)
        {
            _elapsed += elapsed;
            // E.g. 0.3 elapsed of a 1.2 duration gives r = 0.25.
            var r = _elapsed / _duration;
            if (r >= 1.0f)
            {
                _framePulse.FramePulsate -= OnFramePulse;
                _elapsed = 0.0f;
                OnUpdated(1.0f);
                OnFinished();
            }
            else OnUpdated(r);
        }

        private void OnFinished()
        {
            _framePulse.FramePulsate -= OnFramePulse;
            _elapsed = 0.0f;
            Finished();
        }

        private void OnUpdated(float r)
        {
            var x = _easing(_x0, _dx, r);
            Updated(x);
        }
    }
}
