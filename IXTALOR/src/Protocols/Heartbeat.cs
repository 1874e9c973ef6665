/*
 * Detects that Beat stopped arriving. A timer calls Check every check interval, and once more than
 * the threshold has passed since the last Beat, Check disposes the timer, marks the loss and
 * raises Lost outside the lock. A later Beat clears the mark and raises Restored, but checking
 * resumes only when Start is called again.
 */
using System;
using System.Threading;

namespace IXTALOR.Protocols {
    /// <summary>
    /// Watches that Beat is called at least once per threshold. When it is not, monitoring stops
    /// and Lost is raised; the first Beat after a loss raises Restored.
    /// </summary>
    internal sealed class Heartbeat {
        private readonly TimeSpan _threshold;
        private readonly TimeSpan _checkInterval;
        private readonly string _name;
        private readonly object _sync = new object();

        private Timer _timer;
        private DateTime _lastBeat;
        private bool _lost;

        /// <summary>
        /// Both events start with a no-op handler, so raising them never meets a null delegate.
        /// </summary>
        public event Action Lost = () => { };
        public event Action Restored = () => { };

        public Heartbeat(TimeSpan threshold, TimeSpan checkInterval, string name) {
            _threshold = threshold;
            _checkInterval = checkInterval;
            _name = name;
        }

        public void Start() {
            lock (_sync) {
                // Resetting the last beat makes the first check measure from Start, and disposing
                // any old timer lets Start serve as a restart.
                _lastBeat = DateTime.UtcNow;
                _timer?.Dispose();
                _timer = new Timer(_ => Check(), null, _checkInterval, _checkInterval);
            }
        }

        public void Stop() {
            lock (_sync) {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public void Beat() {
            bool restored;
            lock (_sync) {
                _lastBeat = DateTime.UtcNow;
                restored = _lost;
                _lost = false;
            }

            if (restored) {
                Restored();
            }
        }

        private void Check() {
            lock (_sync) {
                // With a 10 s threshold and a 2 s interval, a beat at 0 passes the check at 10 s,
                // since equal is allowed, and is declared lost at 12 s. A null timer means Stop
                // ran or a loss was already raised, so a late callback does nothing.
                if (_timer == null || DateTime.UtcNow - _lastBeat <= _threshold) {
                    return;
                }

                _timer.Dispose();
                _timer = null;
                _lost = true;
            }

            Lost();
        }

        public override string ToString() => $"Heartbeat({_name}, threshold={_threshold})";
    }
}
