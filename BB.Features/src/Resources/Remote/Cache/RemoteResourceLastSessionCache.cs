/*
 * Remembers, per resource bundle id, the packages of the last session, both in memory and in a
 * key-value storage. Initialize loads the stored lists into memory. Update replaces or appends
 * packages and writes the whole bundle list back, GetAll hands out snapshots, and Clear empties
 * both stores. A single lock serializes all of these.
 */
using System;
using System.Collections.Generic;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Settings;

namespace BB.Features.Resources.Remote.Cache
{
    internal sealed class RemoteResourceLastSessionCache : IRemoteResourceLastSessionCache
    {
        private readonly IKeyValueStorage _storage;
        /// <summary>
        /// In-memory mirror of the storage, keyed by the unescaped bundle id with ordinal
        /// comparison.
        /// </summary>
        private readonly Dictionary<string, List<RemoteResourcePackage>> _runtimeCache;
        private readonly object _syncRoot = new();
        
        public RemoteResourceLastSessionCache(IKeyValueStorage storage)
        {
            _storage = storage;
            _runtimeCache = new Dictionary<string, List<RemoteResourcePackage>>(StringComparer.Ordinal);
        }
        
        public void Initialize()
        {
            lock (_syncRoot)
            {
                // Storage keys hold bundle ids with '/' replaced by '.', so each key is unescaped
                // back. A key whose value cannot be read as a package list is skipped.
                foreach (var key in _storage.GetAllKeys())
                {
                    if (_storage.TryGet<List<RemoteResourcePackage>>(key, out var packages))
                    {
                        _runtimeCache[UnescapeId(key)] = packages;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary, so callers can enumerate it while updates go on; the lists
        /// inside are copies.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<RemoteResourcePackage>> GetAll()
        {
            lock (_syncRoot)
            {
                //NOTE: Ignore performance; we just need to return a new dictionary with same packages
                var copy = new Dictionary<string, IReadOnlyList<RemoteResourcePackage>>(_runtimeCache.Count, StringComparer.Ordinal);
                foreach (var item in _runtimeCache)
                {
                    copy.Add(item.Key, item.Value.ToArray());
                }

                return copy;
            }
        }
        
        public void Update(RemoteResourcePackage package)
        {
            lock (_syncRoot)
            {
                UpdateInternal(package);
            }
        }
        
        /// <summary>
        /// The whole batch runs under one lock, so GetAll sees either none of it or all of it. Each
        /// package still causes its own storage write.
        /// </summary>
        public void Update(IEnumerable<RemoteResourcePackage> packages)
        {
            lock (_syncRoot)
            {
                foreach (var package in packages)
                {
                    UpdateInternal(package);
                }
            }
        }
        
        public void Clear()
        {
            lock (_syncRoot)
            {
                _runtimeCache.Clear();
                // Empties the whole storage, so any other keys kept in it are removed as well.
                _storage.Clear();
            }
        }
        
        private void UpdateInternal(RemoteResourcePackage package)
        {
            var bundleId = package.ResourceBundleId;
            var packages = GetOrCreatePackages(bundleId); 
            // Packages in a bundle are matched by FileName with ordinal comparison. A package with
            // the same file name replaces the old entry at its position; otherwise the package is
            // appended.
            var packageIndex = packages.IndexOf(p => p.FileName.Equals(package.FileName, StringComparison.Ordinal));
            
            if (packageIndex != -1)
            {
                packages[packageIndex] = package;
            }
            else
            {
                packages.Add(package);
            }
            
            // The entire list for the bundle is written under the escaped id; for example, bundle
            // 'ui/menu' is stored under the key 'ui.menu'.
            _storage.Put(EscapeId(bundleId), packages);
        }

        private List<RemoteResourcePackage> GetOrCreatePackages(string bundleId)
        {
            if (!_runtimeCache.TryGetValue(bundleId, out var packages))
            {
                packages = new List<RemoteResourcePackage>();
                _runtimeCache[bundleId] = packages;
            }
            return packages;
        }

        private static string EscapeId(string id)
        {
            return id.Replace('/', '.');
        }
        
        private static string UnescapeId(string id)
        {
            return id.Replace('.', '/');
        }
    }
}
