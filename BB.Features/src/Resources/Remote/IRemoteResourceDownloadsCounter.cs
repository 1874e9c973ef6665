/*
 * Add and Remove each take a bundle id, and Any asks about a single id.
 */
using System.Collections.Concurrent;

namespace BB.Features.Resources.Remote
{
    internal interface IRemoteResourceDownloadsCounter
    {
        void Add(string bundleId);
        void Remove(string bundleId);
        bool Any(string bundleId);
    }
}
