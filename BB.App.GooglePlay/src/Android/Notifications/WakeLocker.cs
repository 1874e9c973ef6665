/*
 * One process-wide partial wake lock shared by every notification display, with all access guarded
 * by a single monitor lock.
 */
namespace BB.App.Android.Notifications
{
    using global::Android.Content;
    using global::Android.OS;

    public static class WakeLocker
    {
        private static PowerManager.WakeLock _wakeLock;
        private static readonly object Lock = new object();

        public static void Acquire(Context ctx)
        {
            PowerManager pm = PowerManager.FromContext(ctx);

            lock (Lock)
            {
                if (_wakeLock == null)
                {
                    _wakeLock = pm.NewWakeLock(WakeLockFlags.Partial, "WakeLocker");
                }
                else
                {
                    // A second Acquire releases the held lock first, so holds do not stack:
                    // overlapping calls share one hold, and the first Release drops it for all of
                    // them.
                    if (_wakeLock.IsHeld)
                    {
                        _wakeLock.Release();
                    }
                }

                // The lock is taken only while the device is not interactive. When the screen is on,
                // nothing is held.
                if (!pm.IsInteractive)
                {
                    _wakeLock.Acquire();
                }
            }
        }

        public static void Release()
        {
            lock (Lock)
            {
                // Does nothing when Acquire never ran or took no hold because the device was
                // interactive.
                if (_wakeLock != null && _wakeLock.IsHeld)
                {
                    _wakeLock.Release();
                }
            }
        }
    }
}
