/*
 * Two sound views that hold no sounds themselves: each wraps a new ContainerNode created for the
 * given Game and passes ownership tracking and disposal straight to it. Both classes have the same
 * code, so anything owned through them lives and ends with that node.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Sounds;
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Sounds
{
    public class SharedSoundsStub : ISharedSoundsView
    {
        public ContainerNode Content { get; }

        /// <summary>
        /// The stub keeps no disposed flag of its own, so this state comes only from Content.
        /// </summary>
        public bool IsDisposed => Content.IsDisposed;

        public SharedSoundsStub(Game game)
        {
            Content = new ContainerNode(game);
        }
        /// <summary>
        /// Returns what Content.AddOwnership returns, so a caller can register an object and keep
        /// using it in one expression.
        /// </summary>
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
            // Disposing Content also ends whatever it still owns through AddOwnership.
            Content.DisposeIfNotNull();
        }
    }

    /// <summary>
    /// The same as SharedSoundsStub, but for slot-specific sounds.
    /// </summary>
    public class SlotSoundsStub : ISlotSoundsView
    {
        public ContainerNode Content { get; }

        public bool IsDisposed => Content.IsDisposed;

        public SlotSoundsStub(Game game)
        {
            Content = new ContainerNode(game);
        }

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
