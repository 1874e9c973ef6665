/*
 * Layers runtime-registered content nodes over a ContentProvider. Lookups try the wrapped static
 * hierarchy first and then a locked dictionary of registered nodes. Registration links each new
 * node under its closest existing ancestor path from either set, and can move already-registered
 * descendants beneath it. Paths of the static hierarchy can be neither registered again nor
 * unregistered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Content;
using XLog;

namespace ContentSystem
{
    public class DynamicContentProvider : IContentProvider, IDymanicContentRegistrar
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("DynamicContentProvider");

        private readonly ContentProvider _contentProvider;
        /// <summary>
        /// Registered nodes by path; every read and write takes a lock on this dictionary.
        /// </summary>
        private readonly Dictionary<string, ContentNode> _mapExt;


        public DynamicContentProvider(ContentProvider contentProvider)
        {
            _contentProvider = contentProvider;
            _mapExt = new Dictionary<string, ContentNode>();
        }


        public bool Contains(string path)
        {
            if (_contentProvider.Contains(path))
            {
                return true;
            }

            lock (_mapExt)
            {
                return _mapExt.ContainsKey(path);
            }
        }


        public ContentNode Get(string key)
        {
            return GetNode(key).Use();
        }


        public bool Unload(string key)
        {
            bool success = _contentProvider.Unload(key);
            if (success)
            {
                return true;
            }

            // Reached only when the wrapped provider did not find the key, and that provider has
            // already logged its own warning.
            ContentNode contentNode = GetInternal(key, false);
            if (contentNode != null)
            {
                contentNode.ContentManager.UnLoad();
                return true;
            }

            Log.Warn($"Failed to unload content manager[{key}], because it doesn't exist");
            return false;
        }


        public bool IsUsed(string key)
        {
            ContentNode contentNode = _contentProvider.GetInternal(key, false) ?? GetInternal(key, false);

            return contentNode != null && contentNode.IsUsed;
        }


        public void RegisterContent(string path, IHierarchicContentManager contentManager, bool ensureHierarchy = true)
        {
            if (_contentProvider.Contains(path))
            {
                throw new ContentException($"ContentNode[{path}] already exists in underlying content provider");
            }

            lock (_mapExt)
            {
                if (_mapExt.ContainsKey(path))
                {
                    throw new ContentException($"ContentNode[{path}] already exists");
                }

                ContentNode parent = FindParent(path);
                // Needed when no parent exists: assigning a null Parent to a new node is a no-op
                // in the setter, so the manager's parent would not be set otherwise.
                contentManager.Parent = parent?.ContentManager;

                ContentNode contentNode = new ContentNode(path, contentManager) { Parent = parent };

                // Example: with "a/b/c" registered under static "a", registering "a/b" moves it
                // under the new node, since "a" is shorter than "a/b"; a node already under
                // "a/b/c" keeps its deeper parent. Only registered nodes are considered, and the
                // new node is not yet in the dictionary.
                if (ensureHierarchy)
                {
                    string prefix = contentNode.Key + "/";
                    foreach (KeyValuePair<string, ContentNode> entry in _mapExt)
                    {
                        ContentNode node = entry.Value;
                        if (node.Key.StartsWith(prefix, StringComparison.Ordinal) && (node.Parent == null || node.Parent.Key.Length < contentNode.Key.Length))
                        {
                            Log.Info("ContentNode[" + node.Key + "] moved to new parent ContentNode[" + contentNode.Key + "]");
                            node.Parent = contentNode;
                            node.ContentManager.Parent = contentNode.ContentManager;
                        }
                    }
                }

                _mapExt[path] = contentNode;
            }
        }


        public void UnregisterContent(string path, bool withChildren)
        {
            if (_contentProvider.Contains(path))
            {
                throw new ContentException($"ContentNode[{path}] from underlying content provider could not be unregistered");
            }

            lock (_mapExt)
            {
                // Monitor locks are reentrant, so GetInternal can lock again here; it throws if
                // the path was never registered.
                ContentNode contentNode = GetInternal(path, true);
                if (contentNode.IsUsed)
                {
                    throw new ContentException($"Trying to unregister ContentNode[{path}] while it is still being used");
                }

                if (withChildren)
                {
                    // Removes the key of every node in the subtree, this one included; the
                    // subnodes remain children of this node.
                    foreach (ContentNode subNode in contentNode.Traverse())
                    {
                        _mapExt.Remove(subNode.Key);
                    }
                }
                else
                {
                    _mapExt.Remove(path);
                    ContentNode parentNode = contentNode.Parent;
                    var children = contentNode.Children;
                    if (children.Count > 0)
                    {
                        // Copied with ToList because reparenting each child removes it from the
                        // live Children list.
                        foreach (ContentNode child in children.ToList())
                        {
                            child.Parent = parentNode;
                        }
                    }
                }

                // Detaches the node from the tree before its manager is disposed.
                contentNode.Parent = null;
                contentNode.ContentManager.Parent = null;
                contentNode.ContentManager.Dispose();
            }
        }


        public void Dispose()
        {
            _contentProvider.Dispose();
        }


        /// <summary>
        /// Strips one trailing segment per step and checks registered nodes, then static ones.
        /// Example: "ui/menu/popup" tries "ui/menu", then "ui", then the empty key used by the
        /// builder's root node, and returns null if none of them exists.
        /// </summary>
        private ContentNode FindParent(string path)
        {
            ContentNode node;
            string parentPath = path;
            do
            {
                int idx = parentPath.LastIndexOf('/');
                parentPath = idx == -1 ? string.Empty : parentPath.Substring(0, idx);
                node = GetInternal(parentPath, false) ?? _contentProvider.GetInternal(parentPath, false);
            } while (node == null && parentPath != string.Empty);

            return node;
        }


        private ContentNode GetNode(string key)
        {
            // Static nodes win; only a key absent from both raises ContentException.
            return _contentProvider.GetInternal(key, false) ?? GetInternal(key, true);
        }


        private ContentNode GetInternal(string key, bool throwIfMissing)
        {
            ContentNode contentNode;
            lock (_mapExt)
            {
                if (!_mapExt.TryGetValue(key, out contentNode) && throwIfMissing)
                {
                    throw new ContentException($"Couldn't find ContentNode[{key}]");
                }
            }

            return contentNode;
        }
    }
}
