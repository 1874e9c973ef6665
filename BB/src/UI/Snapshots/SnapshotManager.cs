/*
 * Tracks every snapshot requested for a container and view pair and keeps exactly one of them
 * active. Show creates and stores a snapshot; if another was active it pauses it and switches to
 * the top-ranked snapshot that can be shown. Hide disposes the matching snapshot and, only when it
 * was the active one, activates the next top-ranked snapshot. Activating shows a hidden snapshot
 * or resumes a paused one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;
using XLog;

namespace BB.UI.Snapshots
{
    public class SnapshotManager : ISnapshotManager, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SnapshotManager));

        private readonly List<ISnapshot> _snapshots;
        private readonly ISnapshotFactory _snapshotFactory;

        /// <summary>
        /// The snapshot last shown or resumed; null when none is active.
        /// </summary>
        private ISnapshot _currentSnapshot;

        public SnapshotManager (ISnapshotFactory snapshotFactory)
        {
            _snapshots = new List<ISnapshot>();
            _snapshotFactory = snapshotFactory;
        }
        
        public bool IsEnabled { get; set; }

        public void Show (ContainerNode root, AbstractNode view, ShowingBehavior.Settings.SnapshotSettings settings)
        {
            Log.Info($"Showing a snapshot for the root '{root.Id}' and the view '{view.Id}'");
            var snapshot = CreateAndAddSnapshot(root, view, settings);
            // The first snapshot becomes current directly, without ranking.
            if (_currentSnapshot == null)
            {
                _currentSnapshot = snapshot;
            }
            else
            {
                // The current snapshot is paused before ranking; if it is still the top one,
                // DisplaySnapshot resumes it.
                _currentSnapshot.Pause();
                _currentSnapshot = FindTopSnapshot();
            }
            DisplaySnapshot(_currentSnapshot);
        }

        public void Hide (ContainerNode root, AbstractNode view)
        {
            Log.Info($"Hiding a snapshot for the root '{root.Id}' and the view '{view.Id}'");
            var snapshot = FindAndRemoveSnapshot(root, view);
            // Nothing else changes unless the removed snapshot was the current one.
            if (snapshot != _currentSnapshot)
            {
                return;
            }
            _currentSnapshot = FindTopSnapshot();
            // No remaining snapshot can be shown, so nothing is displayed.
            if (_currentSnapshot == null)
            {
                return;
            }
            DisplaySnapshot(_currentSnapshot);
        }

        public ISnapshot Get (ContainerNode root, AbstractNode view)
        {
            // Returns the first match, so with two snapshots for the same pair, Hide removes the
            // earlier one.
            return _snapshots.FirstOrDefault(snapshot => snapshot.View == root && snapshot.Child == view);
        }

        public void Dispose()
        {
            // Disposes newest first; _currentSnapshot still refers to its disposed snapshot
            // afterwards.
            for (int i = _snapshots.Count - 1; i >= 0; i--)
            {
                _snapshots[i].Dispose();
            }
            _snapshots.Clear();
        }

        private ISnapshot CreateAndAddSnapshot(ContainerNode root, AbstractNode view, ShowingBehavior.Settings.SnapshotSettings settings)
        {
            var snapshot = _snapshotFactory.Create(root, view, settings);
            _snapshots.Add(snapshot);
            return snapshot;
        }

        private ISnapshot FindAndRemoveSnapshot (ContainerNode root, AbstractNode view)
        {
            var snapshot = Get(root, view);
            if (snapshot != null)
            {
                snapshot.Dispose();
                _snapshots.Remove(snapshot);
            }
            return snapshot;
        }

        private static void DisplaySnapshot (ISnapshot snapshot)
        {
            // Snapshots in any other state are left as they are.
            switch (snapshot.State)
            {
                case SnapshotState.Hidden:
                    snapshot.Show();
                    break;
                case SnapshotState.Paused:
                    snapshot.Resume();
                    break;
            }
        }

        private ISnapshot FindTopSnapshot()
        {
            ISnapshot result = null;
            var matchingSnapshots = _snapshots.FindAll(s => s.CanBeShown());
            if (matchingSnapshots.Count > 0)
            {
                result = matchingSnapshots[0];
                for (int i = 1; i < matchingSnapshots.Count; i++)
                {
                    // The >= lets a later snapshot win ties, so of two equal-ranked snapshots the
                    // one added last is chosen.
                    if (matchingSnapshots[i].CompareTo(result) >= 0)
                    {
                        result = matchingSnapshots[i];
                    }
                }
            }
            return result;
        }
    }
}
