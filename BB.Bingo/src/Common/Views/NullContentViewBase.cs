/*
 * Base view that may exist without content. Until SetContent attaches a container, which is
 * allowed only once, ownership calls do nothing and return default. Dispose disposes that
 * container unless it is already disposed.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Views
{
    public abstract class NullContentViewBase : IContentView
    {
        public ContainerNode Content { get; private set; }

        private bool WithContent => Content != null;

        /// <summary>
        /// Without content this is false, so a view never given content is not reported as
        /// disposed.
        /// </summary>
        public bool IsDisposed => WithContent && Content.IsDisposed;
        
        public virtual void SetContent(ContainerNode content)
        {
            if (WithContent)
                throw new InvalidOperationException("View is already contained active content.");
            
            Content = content;
            
            if(!Content.IsInitialized)
                content.Initialize();
        }

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            // Returns default without taking ownership, so the caller still has to dispose the
            // object itself.
            if (!WithContent)
                return default(T);

            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            if (!WithContent)
                return default(T);

            return Content.RemoveOwnership(obj);
        }

        public virtual void Dispose()
        {
            if (WithContent && !Content.IsDisposed)
            {
                Content.Dispose();
            }
        }
    }
}
