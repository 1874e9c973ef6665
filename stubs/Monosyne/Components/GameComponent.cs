// Stand-in for the Monosyne game engine: game components (the base of scene nodes) and how they are removed.
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Models;

namespace Monosyne.Components
{
    /// <summary>
    /// A part of the game that is updated each frame: it has an id, a draw order, visibility and an
    /// active flag, and is initialized once before its first use.
    /// </summary>
    public abstract class GameComponent : IDisposable
    {
        private readonly List<IDisposable> _ownerships = new List<IDisposable>();
        private bool _visible = true;


        protected GameComponent(Game game)
        {
            Game = game;
        }


        public event Action Disposed;


        public Game Game { get; }

        public string Id { get; set; }

        public int DrawOrder { get; set; }

        public bool Active { get; set; } = true;

        public bool IsInitialized { get; private set; }

        public bool IsDisposed { get; private set; }

        public TransformModel TransformModel { get; set; } = new TransformModel();


        public virtual bool Visible
        {
            get => _visible;
            set => _visible = value;
        }


        public bool Hidden
        {
            get => !Visible;
            set => Visible = !value;
        }


        public void Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            OnInitialize();
        }


        public void Deinitialize()
        {
            if (!IsInitialized)
            {
                return;
            }

            IsInitialized = false;
            OnDeinitialize();
        }


        /// <summary>Deinitializes and initializes again.</summary>
        public void ReInitialize()
        {
            Deinitialize();
            Initialize();
        }


        public virtual void Update(GameTime gameTime)
        {
        }


        /// <summary>The component owns the object, if disposable: it is disposed with the component.</summary>
        public T AddOwnership<T>(T owned)
        {
            if (owned is IDisposable disposable && !_ownerships.Contains(disposable))
            {
                _ownerships.Add(disposable);
            }

            return owned;
        }


        public T RemoveOwnership<T>(T owned)
        {
            if (owned is IDisposable disposable)
            {
                _ownerships.Remove(disposable);
            }

            return owned;
        }


        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            Deinitialize();
            Dispose(true);
            foreach (IDisposable owned in _ownerships.ToList())
            {
                owned.Dispose();
            }

            _ownerships.Clear();
            IsDisposed = true;
            Disposed?.Invoke();
            GC.SuppressFinalize(this);
        }


        public void DisposeIfNotNull() => Dispose();


        protected virtual void OnInitialize()
        {
        }


        protected virtual void OnDeinitialize()
        {
        }


        protected virtual void Dispose(bool disposing)
        {
        }
    }


    /// <summary>How a component leaves its parent. The game names many modes; the ones that say so dispose it.</summary>
    public enum ComponentRemoveMode
    {
        Detach,
        Dispose,
        Destroy,
        Deinitialize,
        None,
        Immediate,
        Deactivating,
        Forgot,
        Remove,
        ImmediateCallDispose,
        DefaultAndDispose,
        RemoveWithChildren,
        RemoveNode,
        Animated,
        DiscardComponentAndAllChildren,
        Kill,
        Legacy,
        SkipCallback,
        MANUAL,
        DETACH,
        Normal,
        Silent,
        WithPendingEvents,
        Name,
        DisposeOnlyRelations,
        DisposeAndDestroy,
        RemoveThenDispose,
        KeepInMemory,
        DestroyWaiting,
        DisposeComponent,
        Keep,
        PopAll,
        Release,
        StopComponents,
        Permanently,
        InNextFrame,
        CompletelyDestroy,
        WithoutDisposing,
        Prune,
        Deferred,
        DisableOnly,
        WithNodeDispose,
        DisposeChild,
        DisposeSafe,
        EaseShow,
        DestroyPeer,
        View,
        Unload,
        AutoDespose,
        AndDisposeChildren,
        JustRemove,
        IgnoreHolder,
        Collapse,
        Hide,
        DisposeAndUnload,
        Suspend,
        HideAndDispose,
        KeepOwnership,
        ReleaseOwnership,
        ReleaseChildren,
        DetachFromParentNode,
        HideContent,
        DisposeContent,
        ViewOnly,
        Standard,
        WithDispose,
        DisposeChildren,
        LeaveNoSideEffect,
        ByIndex,
        DisposeIfHasNoOwner,
        NoDispose,
        Self,
        KeepAlive,
        Default,
        DisposeNoNotify,
        DisposeBeforeDestroy,
        RemoveSoft,
        DisposeImmediately,
        TryToDispose,
        RemoveAndDispose,
        ClearAsync,
        RemoveFromParentAndDispose,
        RemoveFromParent,
        Leak,
        Delete,
        OneStep,
        ReleaseUnmanaged,
        ReAttachable,
        DisposeIfNeeded,
        WithDisposing,
        Instant,
        WithView,
        DetachImmediately,
        DelayedAndDilate,
        RemoveAndJoinChildren,
        DontNotify,
        ChangeParent,
        ChangeParentAndDispose,
        MarkForRemoval,
        KeepProperties,
        Free,
        DestroyGameObject,
        Deactivate,
        Reset,
        PermanentRemove,
        Unfreeze,
        Safe,
        WithOwnerDispose,
        KeepEntireTree,
        AddedComponentsOnly,
        SuppressExceptions,
        JustRemoveFromList,
        AddedComponentsWithDependencies,
        TransformAtCurrent,
        Deep,
        DisposeDescendants,
        Automatically,
        WithDisposal,
        DisposeUnused,
        Disposing,
        LogError,
        PutInTrash,
        Delay,
        DisposeComponents,
        DisposeAndRemoveOwnership,
        DisposeOwnership
    }


    public static class ComponentRemoveModeExtensions
    {
        /// <summary>Whether the removed component is disposed: modes whose name asks for disposing or destroying.</summary>
        public static bool Disposes(this ComponentRemoveMode mode)
        {
            string name = mode.ToString();
            if (name.StartsWith("Without") || name.StartsWith("No") || name.StartsWith("Keep"))
            {
                return false;
            }

            return name.Contains("Dispos") || name.Contains("Destroy") || name.Contains("Delete") || name.Contains("Kill");
        }
    }
}
