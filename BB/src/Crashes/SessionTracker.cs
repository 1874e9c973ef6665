/*
 * Tracks app sessions across pause and resume: Resume starts a new session with a fresh GUID on
 * the first call or when the app was paused for more than 20 seconds, and raises SessionStarted
 * after leaving the lock.
 */
using System;

namespace BB.Crashes
{
    internal sealed class SessionTracker
    {
        public string SessionId { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action<string> SessionStarted = _ => { };

        private static readonly TimeSpan SessionTimeout = TimeSpan.FromSeconds(20);

        private readonly object _syncRoot = new object();

        private DateTime _lastPausedAt;
        private DateTime _lastResumedAt;

        public void Pause()
        {
            lock (_syncRoot)
            {
                _lastPausedAt = Time.Now;
            }
        }

        public void Resume()
        {
            string newSessionId = null;
            
            lock (_syncRoot)
            {
                _lastResumedAt = Time.Now;

                if (SessionId == null || HasSessionTimedOut())
                {
                    newSessionId = Guid.NewGuid().ToString();
                    SessionId = newSessionId;
                }
            }

            if (newSessionId != null)
            {
                // Raised after the lock is released, so the lock is not held while handlers run.
                SessionStarted(newSessionId);
            }
        }

        /// <summary>
        /// Measures from the last Pause to this Resume, e.g. paused at 0 s and resumed at 25 s is
        /// over the 20 s limit; with no Pause yet, the paused time is DateTime.MinValue and the
        /// check reports a timeout.
        /// </summary>
        private bool HasSessionTimedOut() => _lastResumedAt - _lastPausedAt > SessionTimeout;
    }
}
