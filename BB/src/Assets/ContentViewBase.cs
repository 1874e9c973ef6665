/*
 * Base for views whose lifetime is tied to a root container node. Ownership calls are forwarded to
 * that node, and disposing the view disposes the node.
 */
using System;
using BB.MemoryTracking;
using ContentSystem.Scenes;
using Monosyne;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Assets
{
    public abstract class ContentViewBase : Disposable, IContentView
    {
        public abstract ContainerNode Content { get; }

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return Content.RemoveOwnership(obj);
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // OnDispose runs first so subclasses still see live nodes; the node is disposed
                // afterwards, and only if it was not already disposed.
                OnDispose();
                if (!Content.IsDisposed)
                    Content.Dispose();
            }
        }

        protected virtual void OnDispose()
        {
        }

        bool IDisposed.IsDisposed => IsDisposed;
    }
}
