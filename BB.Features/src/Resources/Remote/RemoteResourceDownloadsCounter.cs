/*
 * Tracks how many times each bundle id has been added and not yet removed, on top of ItemsCounter.
 */
using System.Collections.Concurrent;
using BB.Utils;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceDownloadsCounter : IRemoteResourceDownloadsCounter
    {
        private readonly ItemsCounter<string> _counter;

        public RemoteResourceDownloadsCounter()
        {
            _counter = new ItemsCounter<string>();
        }

        public void Add(string bundleId) 
        {
            _counter.Add(bundleId);
        }
        
        public void Remove(string bundleId)
        {
            _counter.Remove(bundleId);
        }
        
        /// <summary>
        /// True while the counter reports a count above zero for this id.
        /// </summary>
        public bool Any(string bundleId) 
        {
            return _counter.Count(bundleId) > 0;
        }
    }
}
