/*
 * Reference-counted node in a tree of content managers. The Parent setter and AddChild/RemoveChild
 * keep the child lists and the managers' own parent links in step. Use and Free move a thread-safe
 * usage count, and Dispose decrements it and, once it reaches zero, unloads the largest unused
 * part of the tree around this node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Monosyne.Content;
using XLog;

// ReSharper disable StaticMemberInGenericType

namespace ContentSystem
{
    public class ContentNode : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ContentNode");

        private readonly List<ContentNode> _children;
        private ContentNode _parent;
        private int _usageCount;

        public readonly string Key;
        public readonly IHierarchicContentManager ContentManager;


        internal ContentNode(string key, IHierarchicContentManager contentManager)
        {
            Key = key;
            ContentManager = contentManager;
            _children = new List<ContentNode>();
        }


        public ContentNode Parent
        {
            get => _parent;

            set
            {
                if (!ReferenceEquals(value, _parent))
                {
                    ContentNode prevParent = _parent;
                    // _parent is cleared before RemoveChild so that RemoveChild's own Parent =
                    // null is a no-op instead of recursing; likewise AddChild below finds this
                    // node already parented and does not loop back.
                    _parent = null;
                    prevParent?.RemoveChild(this);
                    _parent = value;
                    if (_parent != null)
                    {
                        _parent.AddChild(this);
                        ContentManager.Parent = _parent.ContentManager;
                    }
                    else
                    {
                        ContentManager.Parent = null;
                    }
                }
            }
        }


        /// <summary>
        /// Wraps the live list rather than copying it, so callers that reparent while iterating
        /// must copy it first.
        /// </summary>
        public ReadOnlyCollection<ContentNode> Children => new ReadOnlyCollection<ContentNode>(_children);


        /// <summary>
        /// True if this node or any descendant holds a usage; recurses over the whole subtree.
        /// </summary>
        internal bool IsSelfOrChildrenAreUsed => _usageCount > 0 || Children.Any(c => c.IsSelfOrChildrenAreUsed);


        internal bool IsUsed => _usageCount > 0;


        /// <summary>
        /// Depth-first pre-order walk starting with this node; children are pushed in list order
        /// and so come out last-first.
        /// </summary>
        public IEnumerable<ContentNode> Traverse()
        {
            Stack<ContentNode> stack = new Stack<ContentNode>();
            stack.Push(this);
            do
            {
                ContentNode current = stack.Pop();
                yield return current;

                foreach (ContentNode child in current.Children)
                {
                    stack.Push(child);
                }
            } while (stack.Count > 0);
        }


        internal ContentNode Use()
        {
            int usageCount = Interlocked.Increment(ref _usageCount);
            Log.Trace($"Using '{Key}', usage count {usageCount}");

            return this;
        }


        /// <summary>
        /// Unlike Dispose, never triggers an unload, even at zero.
        /// </summary>
        internal void Free()
        {
            int usageCount = Interlocked.Decrement(ref _usageCount);
            Log.Trace($"Freeing '{Key}', usage count {usageCount}");
        }


        public void Dispose()
        {
            int usageCount = Interlocked.Decrement(ref _usageCount);
            Log.Trace($"Freeing '{Key}', usage count {usageCount}");

            // Runs at zero or below; Unload still skips if any descendant is in use.
            if (usageCount <= 0)
            {
                Unload();
            }
        }


        public override string ToString()
        {
            return $"ContentNode '{Key}': {_usageCount}";
        }


        /// <summary>
        /// Duplicate adds are ignored; the Parent assignment detaches the node from any previous
        /// parent.
        /// </summary>
        public void AddChild(ContentNode contentNode)
        {
            if (!_children.Contains(contentNode))
            {
                _children.Add(contentNode);
                contentNode.Parent = this;
            }
        }


        public void RemoveChild(ContentNode contentNode)
        {
            if (_children.Contains(contentNode))
            {
                _children.Remove(contentNode);
                contentNode.Parent = null;
            }
        }


        /// <summary>
        /// Example: A has child B, and B has an unused child C; when B's last usage is disposed,
        /// the climb moves to A if A's whole subtree is unused, and A's manager unloads the whole
        /// hierarchy. If anything under A is in use, the climb stops at B.
        /// </summary>
        private void Unload()
        {
            if (IsSelfOrChildrenAreUsed)
            {
                Log.Trace($"Unloading '{Key}' skipped as children are in use");
                return;
            }

            Log.Trace($"Unloading '{Key}' and its hierarchy");

            ContentNode topmostUnusedNode = this;
            while (topmostUnusedNode.Parent != null && !topmostUnusedNode.Parent.IsSelfOrChildrenAreUsed)
            {
                topmostUnusedNode = topmostUnusedNode.Parent;
            }

            topmostUnusedNode.ContentManager.UnloadHierarchy();
        }
    }
}
