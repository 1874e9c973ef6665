/*
 * Base for widget views wrapping a scene container. Disposal state and resource ownership are
 * delegated to Content, and Dispose is an empty hook for subclasses to override.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal abstract class UnifiedProgressiveWidgetView : IUnifiedProgressiveWidgetView
    {
        protected UnifiedProgressiveWidgetView(ContainerNode content)
        {
            Content = content;
        }

        public ContainerNode Content { get; }

        public bool IsDisposed => Content.IsDisposed;

        public T AddOwnership<T>(T obj)
            where T : IDisposable
        {
            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj)
            where T : IDisposable
        {
            return Content.RemoveOwnership(obj);
        }

        public virtual void Dispose()
        {
        }
    }
}
