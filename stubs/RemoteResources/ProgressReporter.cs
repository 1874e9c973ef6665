// Replaces the RemoteResources library's progress reporter (stand-in written from the game's callers).
using System;

namespace RemoteResources
{
    /// <summary>
    /// Tells listeners how far each bundle's download is, from 0 to 1.
    /// </summary>
    public class ProgressReporter<TBundleId>
    {
        public event Action<TBundleId, float> ProgressChanged = delegate { };

        public void Report(TBundleId bundleId, float progress)
        {
            ProgressChanged(bundleId, progress);
        }
    }
}
