/*
 * Caches remote resource nodes by string key for later lookup and owns them once stored. The
 * indexer and TryGetValue both go to one dictionary, and Dispose passes every stored node to
 * DisposeAll.
 */
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using System;
using System.Collections.Generic;
using BB.MonosyneExt;

namespace BB.Features.Chef.Infrastructure.Cache
{
    internal class RemoteResourceNodesCache : IRemoteResourceNodesCache, IDisposable
    {
        public RemoteResourceNode<RemoteResourceContentView> this[string key]
        {
            // Reading a key that was never stored throws KeyNotFoundException, so callers that are
            // not sure a key exists should use TryGetValue.
            get => _cache[key];
            // Assigning to an existing key replaces the stored node instead of throwing.
            set => _cache[key] = value;
        }

        public bool TryGetValue(string key, out RemoteResourceNode<RemoteResourceContentView> view)
        {
            return _cache.TryGetValue(key, out view);
        }

        public void Dispose()
        {
            _cache.Values.DisposeAll();
        }

        private readonly Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _cache = new Dictionary<string, RemoteResourceNode<RemoteResourceContentView>>();
    }
}
