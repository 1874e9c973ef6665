/*
 * Wraps a node chosen by a balancer in a SnapshotNode drawn with the settings' fade and blur
 * radius, and blocks events to the child while it does so. Show and Resume wrap the node and
 * schedule UnbalanceAndHide. That call unbalances, hides the nodes under the snapshot, clears the
 * snapshot's target and unblocks events. Pause and Dispose remove the snapshot node, and a display
 * mode change while shown rebuilds it. State goes from Hidden to Shown, from Shown to Paused and
 * from Paused back to Shown; a call made in any other state is only logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events.Filters;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.Utils;
using XLog;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.UI.Snapshots
{
    public class Snapshot : ISnapshot
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("Snapshot");

        private readonly SnapshotSettings _settings;
        private readonly Game _game;

        private readonly FrameScheduledAction _unbalanceAndHideScheduledAction;
        private readonly SnapshotBalancer _balancer;

        /// <summary>
        /// Null until the first BalanceAndWrap and again after RemoveSnapshot, which is why
        /// SetVisibility checks it.
        /// </summary>
        private SnapshotNode _snapshotNode;

        private SnapshotState _state;

        private IDisposable _unblockEventDisposable;
        private bool _isVisible;
        /// <summary>
        /// Set only when Show had to attach Child to View itself, so Dispose detaches only a child
        /// this snapshot added.
        /// </summary>
        private bool _needRemoveChild;

        public Snapshot(
            ContainerNode view,
            AbstractNode child,
            SnapshotSettings settings)
        {
            View = view;
            Child = child;
            Priority = new NodeDrawOrderPriority(view);

            _settings = settings;
            _game = View.Game;
            _state = SnapshotState.Hidden;

            _balancer = new SnapshotBalancer(View, Child);

            _unbalanceAndHideScheduledAction = new FrameScheduledAction(_game, UnbalanceAndHide);
        }

        public SnapshotState State
        {
            get { return _state; }
        }

        public ContainerNode View { get; }
        public AbstractNode Child { get; }

        public NodeDrawOrderPriority Priority { get; }

        public void Show()
        {
            LogAction("Show");

            switch (_state)
            {
                case SnapshotState.Hidden:
                    // Each entry point calls Complete on the scheduled action before touching the
                    // snapshot node, and reschedules it only after a fresh wrap.
                    _unbalanceAndHideScheduledAction.Complete();

                    _isVisible = true;
                    BalanceAndWrap();
                    if (Child.Parent is null)
                    {
                        _needRemoveChild = true;
                        View.AddChild(Child);
                    }

                    _unbalanceAndHideScheduledAction.Schedule();
                    // Subscribed on every move into Shown and unsubscribed on every move out of
                    // it, so only a shown snapshot rebuilds on a display mode change.
                    _game.GameView.DisplayModeChange += OnDisplayModeChange;
                    _state = SnapshotState.Shown;
                    break;
            }
        }

        public void Resume()
        {
            LogAction("Resume");

            switch (_state)
            {
                case SnapshotState.Paused:
                    _unbalanceAndHideScheduledAction.Complete();

                    BalanceAndWrap();
                    _unbalanceAndHideScheduledAction.Schedule();
                    _game.GameView.DisplayModeChange += OnDisplayModeChange;
                    _state = SnapshotState.Shown;
                    break;
            }
        }

        public void Pause()
        {
            LogAction("Pause");
            switch (_state)
            {
                case SnapshotState.Shown:
                    _unbalanceAndHideScheduledAction.Complete();

                    RemoveSnapshot();

                    _game.GameView.DisplayModeChange -= OnDisplayModeChange;
                    _state = SnapshotState.Paused;
                    break;
            }
        }

        public void SetVisibility(bool isVisible)
        {
            _isVisible = isVisible;
            // Before the first wrap the flag is only stored, and WrapWithSnapshot applies it to
            // the next node it creates.
            if (!(_snapshotNode is null))
            {
                _snapshotNode.Visible = _isVisible;
            }
        }

        public bool CanBeShown()
        {
            return View.HasParent();
        }

        public void Dispose()
        {
            LogAction("Dispose");

            _unbalanceAndHideScheduledAction.Complete();
            // Runs in any state, because Pause leaves the added child in place.
            if (_needRemoveChild)
            {
                View.RemoveChild(Child);
            }

            // A paused snapshot already removed its node and unsubscribed in Pause, so only Shown
            // needs cleanup here.
            switch (_state)
            {
                case SnapshotState.Shown:
                    _game.GameView.DisplayModeChange -= OnDisplayModeChange;
                    RemoveSnapshot();
                    break;
            }
        }

        public int CompareTo(ISnapshot other)
        {
            if (ReferenceEquals(this, other)) return 0;
            // Ordering follows the views' draw order priority, and a null other sorts before this
            // snapshot.
            if (other is null) return 1;
            return Comparer<NodeDrawOrderPriority>.Default.Compare(Priority, other.Priority);
        }

        private SnapshotNode WrapWithSnapshot(AbstractNode node)
        {
            // The cast requires a ContainerNode parent. The snapshot node is added to that same
            // parent with the node's DrawOrder, so it takes the node's place in drawing.
            var parent = (ContainerNode)node.Parent;
            parent.RemoveChild(node);

            var snapshotNode = new SnapshotNode(_game, _settings.Fade, _settings.BlurRadius)
            {
                DrawOrder = node.DrawOrder,
                Target = node,
                Id = "SnapshotNode." + node.Id,
                Visible = _isVisible
            };

            parent.AddChild(snapshotNode);

            return snapshotNode;
        }

        private void RemoveSnapshot()
        {
            // Shows again the nodes that UnbalanceAndHide hid, before the balancer is reset and
            // the snapshot node is removed in Kill mode.
            _balancer.ShowHiddenNodes();
            _balancer.Reset();
            _snapshotNode.RemoveFromParent(ComponentRemoveMode.Kill);
            _snapshotNode = null;
        }

        private void BalanceAndWrap()
        {
            // Events stay blocked from the wrap until the scheduled UnbalanceAndHide runs.
            BlockEvents();

            _balancer.Balance();
            _snapshotNode = WrapWithSnapshot(_balancer.NodeForSnapshot);
        }

        private void UnbalanceAndHide()
        {
            _balancer.Unbalance();
            _balancer.HideNodesUnderSnapshot();

            // Detaches the wrapped node from the snapshot node once the balancer has hidden the
            // nodes beneath it.
            _snapshotNode.Target = null;

            UnblockEvents();
        }

        private void BlockEvents()
        {
            // Only a ContainerNode child can carry the blocking filter. For any other child
            // nothing is blocked, and the disposable stays null, which UnblockEvents tolerates.
            if (Child is ContainerNode childContainer)
            {
                var blockEventsFilter = new SnapshotEventFilter();
                childContainer.EventFilters.Add(blockEventsFilter);
                // The disposable captures this exact filter instance, so the later removal takes
                // out only it.
                _unblockEventDisposable = new DisposableSource(() => childContainer.EventFilters.Remove(blockEventsFilter));
            }
        }

        private void UnblockEvents()
        {
            _unblockEventDisposable.DisposeIfNotNull();
            _unblockEventDisposable = null;
        }

        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            LogAction("Display mode change");
            Rebuild();
        }

        private void Rebuild()
        {
            LogAction("Rebuilding snapshot");

            // Runs the same steps as Pause followed by Resume, but leaves the state and the
            // display mode subscription unchanged.
            _unbalanceAndHideScheduledAction.Complete();

            RemoveSnapshot();

            BalanceAndWrap();

            _unbalanceAndHideScheduledAction.Schedule();
        }

        private void LogAction(string actionName)
        {
            Log.Info($"{actionName}: child ID '{Child.Id}', view ID '{View.Id}', from state: {_state}");
        }

        [Conditional("DEV_BUILD")]
        private void VerifyStateIsExpected(SnapshotState expectedState)
        {
            if (_state != expectedState)
                throw new InvalidOperationException($"The snapshot is expected to be in '{expectedState}' state at this point, but is in '{_state}'");
        }
    }
}
