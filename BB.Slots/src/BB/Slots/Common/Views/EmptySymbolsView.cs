/*
 * Stands in for symbols content using a container that already exists. Ownership tracking, the
 * disposed flag and disposal all delegate to that container, and Dispose disposes it.
 */
using System;
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public class EmptySymbolsView : ISymbolsView
    {
        public EmptySymbolsView(ContainerNode container)
        {
            Content = container;
        }

        public ContainerNode Content { get; }

        public bool IsDisposed => Content.IsDisposed;

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return Content.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return Content.RemoveOwnership(obj);
        }

        public void Dispose()
        {
            Content.DisposeIfNotNull();
        }
    }
}
