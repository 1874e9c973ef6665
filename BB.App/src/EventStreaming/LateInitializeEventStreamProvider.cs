/*
 * Lazily creates one shared late-initializing event stream proxy on first access. Double-checked
 * locking means concurrent first readers create a single instance.
 */
using EventStream;

namespace BB.App.EventStreaming
{
    public static class LateInitializeEventStreamProvider
    {
        private static LateInitializeEventStreamProxy _eventStream;
        private static readonly object SyncRoot = new object();

        public static LateInitializeEventStreamProxy EventStream
        {
            get
            {
                if (_eventStream == null)
                {
                    lock (SyncRoot)
                    {
                        // The second check inside the lock stops a thread that waited for the lock
                        // from creating another proxy.
                        if (_eventStream == null)
                        {
                            _eventStream = new LateInitializeEventStreamProxy();
                        }
                    }
                }
                return _eventStream;
            }
        }
    }
}
