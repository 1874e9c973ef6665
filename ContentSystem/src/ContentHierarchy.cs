/*
 * Owns a built tree of content nodes: it indexes every node present at construction by key, holds
 * one usage of the root for its own lifetime, and on disposal releases that usage, optionally
 * tears down the root's content manager, then runs the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ContentSystem
{
    public class ContentHierarchy : IDisposable
    {
        private readonly Action _onDispose;
        private readonly bool _externallyOwned;
        private readonly ContentNode _root;
        private readonly Dictionary<string, ContentNode> _map;


        /// <summary>
        /// The game's content provider's form (BB.App BingoBlitzGame): nothing else to run on dispose.
        /// </summary>
        public ContentHierarchy(ContentNode root) : this(root, null)
        {
        }

        public ContentHierarchy(ContentNode root, Action onDispose, bool externallyOwned = false)
        {
            _onDispose = onDispose;
            _externallyOwned = externallyOwned;
            // ToDictionary throws ArgumentException if two nodes share a key, and nodes attached
            // to the tree afterwards are not indexed.
            _map = root.Traverse().ToDictionary(n => n.Key);
            _root = root.Use();
        }

        public bool Contains(string key)
        {
            return _map.ContainsKey(key);
        }

        public ContentNode Get(string key, bool throwIfMissing)
        {
            // With throwIfMissing false, a missing key yields null instead of a ContentException.
            if (!_map.TryGetValue(key, out ContentNode node) && throwIfMissing)
            {
                throw new ContentException($"Couldn't find ContentNode[{key}]");
            }

            return node;
        }

        public void Dispose()
        {
            // When externally owned, only the root's usage is released and its manager stays
            // alive.
            if (!_externallyOwned)
            {
                // Cyclic ref workaround
                _root.Parent = null;
                _root.ContentManager.Dispose();
            }

            _root.Dispose();

            _onDispose?.Invoke();
        }
    }
}
