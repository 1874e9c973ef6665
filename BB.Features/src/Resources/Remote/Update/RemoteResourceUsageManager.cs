/*
 * Keeps a reference count for each resource path under a lock. Claim increments the count, Unclaim
 * decrements it and removes the entry at zero, and HasUsages reports whether any claim is open.
 * ResourceReleased fires once the last claim on a path is released, outside the lock.
 */
using System;
using System.Collections.Generic;
using XLog;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc/>
    internal sealed class RemoteResourceUsageManager : IRemoteResourceUsageManager
    {
        #region Logging

        private static readonly Logger Log = LogManager.Default.GetLogger("RemoteResourceUsageManager");

        #endregion

        #region Data

        private readonly object _syncRoot = new object();
        /// <summary>
        /// Keys are compared ordinally, so paths that differ only by case are counted separately.
        /// An entry exists only while its count is positive.
        /// </summary>
        private readonly Dictionary<string, int> _usageTable = new Dictionary<string, int>(StringComparer.Ordinal);

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<string> ResourceReleased = path => { };

        #endregion

        #region Interface

        /// <inheritdoc />
        public void Claim(string path)
        {
            lock (_syncRoot)
            {
                // A missing path starts at zero, so its first claim stores 1.
                var oldCount = _usageTable.TryGetValue(path, out var count) ? count : 0;
                var newCount = ++oldCount;
                _usageTable[path] = newCount;
                Log.Trace($"Claimed the resource path '{path}'. Usage count is '{newCount}'");
            }
        }

        /// <inheritdoc />
        public void Unclaim(string path)
        {
            var removed = false;

            lock (_syncRoot)
            {
                // Unclaiming an unknown path is ignored and raises no event, so an extra Unclaim
                // cannot push a count below zero.
                if (_usageTable.TryGetValue(path, out var count))
                {
                    var newCount = count - 1;
                    if (newCount == 0)
                    {
                        _usageTable.Remove(path);
                        removed = true;
                    }
                    else
                        _usageTable[path] = newCount;

                    Log.Trace($"Unclaimed the resource path '{path}'. Usage count is '{newCount}'");
                }
            }

            // Raised after the lock is released. Example: two claims then two unclaims go 1, 2, 1,
            // 0, and the event fires once at zero.
            if (removed)
                ResourceReleased(path);
        }

        /// <inheritdoc />
        public bool HasUsages(string path)
        {
            lock (_syncRoot)
            {
                var hasUsages = _usageTable.TryGetValue(path, out var count) && count > 0;
                // count is 0 when the path is absent, so the trace shows zero usages.
                Log.Trace($"The resource path '{path}' has '{count}' usages");
                return hasUsages;
            }
        }

        #endregion
    }
}
