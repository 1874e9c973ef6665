/*
 * Declares a disposable, comparable snapshot of a child node in a container view, with a shown,
 * hidden or paused state, a draw priority and visibility control.
 */
using System;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.UI.Snapshots
{
    public enum SnapshotState
    {
        Shown,
        Hidden,
        Paused
    }

    public interface ISnapshot : IDisposable, IComparable<ISnapshot>
    {
        SnapshotState State { get; }
        ContainerNode View { get; }
        AbstractNode Child { get; }
        NodeDrawOrderPriority Priority { get; }

        void Show();
        void Resume();
        void Pause();
        void SetVisibility(bool isVisible);
        bool CanBeShown();
    }
}
