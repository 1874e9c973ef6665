/*
 * Reports which registered screen sits on top of the scene tree under a root node, throttled by a
 * timer. Views are registered with a name through AddScreen, but nothing is tracked until
 * InitializeFromConfig sees the config flag. At that point the whole tree under the root is walked
 * and every container's add and remove events are hooked. Tracked nodes are pushed onto a stack as
 * they enter the tree and popped as they leave, so the stack top is the most recently attached
 * tracked screen. Each change of top restarts the timer, and only when it elapses is
 * OnTopScreenChanged raised with the top view and name, or with nulls when no tracked screen
 * remains.
 */
using System;
using System.Collections.Generic;

using DynamicConfig;
using Monosyne;
using Monosyne.Components;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.ScreenTracking
{
    public class ScreenTracker : IScreenTracker, IDisposable
    {
        /// <summary>
        /// Interval passed to the GameTimer. Every top change restarts the timer, so a burst of
        /// changes closer together than this gives a single report.
        /// </summary>
        private const int ThrottleInterval = 50;

        private readonly Dictionary<AbstractNode, TrackableScreenParams> _trackableScreens
            = new Dictionary<AbstractNode, TrackableScreenParams>();

        /// <summary>
        /// Tracked nodes in attach order. Entries whose screen has left the tree can stay buried
        /// below the top until RemoveFromStack unwinds past them.
        /// </summary>
        private readonly Stack<AbstractNode> _screensStack = new Stack<AbstractNode>();

        private readonly GameTimer _timer;
        private readonly ContainerNode _rootNode;

        /// <summary>
        /// Top node reported at the last timer tick. It is compared against the current top to
        /// decide whether a new report is needed.
        /// </summary>
        private AbstractNode _lastProducedTopNode;
        private bool _enabled;

        public event Action<IContentView, string> OnTopScreenChanged = (a, b) => { };

        public ScreenTracker(ContainerNode rootNode, IFramePulse framePulse)
        {
            // The timer is created and stopped at once, so nothing is reported until the first top
            // change restarts it.
            _timer = new GameTimer(ThrottleInterval, framePulse);
            _timer.Stop();
            _timer.Elapsed += OnElapsed;

            _rootNode = rootNode;
        }

        public void AddScreen(IContentView view, string screenName)
        {
            // Registrations made before InitializeFromConfig enables tracking are ignored.
            // Registering does not push onto the stack; the node is pushed only when AddComponent
            // reaches it in the tree.
            if (_enabled)
            {
                var viewContent = view.Content;
                if (!_trackableScreens.ContainsKey(viewContent))
                {
                    _trackableScreens[viewContent] = new TrackableScreenParams(view, screenName);
                    // When the content node runs its owned disposables, the entry is dropped
                    // first. RemoveFromStack then treats the node as stale even if another screen
                    // currently covers it.
                    viewContent.AddOwnership(new DisposableSource(() =>
                    {
                        _trackableScreens.Remove(viewContent);
                        RemoveFromStack(viewContent);
                    }));
                }
            }
        }

        public void InitializeFromConfig(IDynamicConfig dynamicConfig)
        {
            // Enables at most once. Later calls while enabled do nothing, and nothing here
            // switches tracking off again.
            if (!_enabled && dynamicConfig.Get<bool>("screen_tracker:enabled"))
            {
                _enabled = true;
                // Walks the existing tree under the root, pushing already attached tracked nodes
                // and hooking every container, then checks once for a top change.
                AddComponent(_rootNode, true);
            }
        }

        public void UpdateScreen(IContentView view, string screenName)
        {
            if (!_enabled)
                return;

            var viewContent = view.Content;
            // Unregistered views and unchanged names are ignored. The timer restarts only when the
            // renamed node is the current top, since only the top's name is reported.
            if (_trackableScreens.TryGetValue(viewContent, out TrackableScreenParams screenParams) &&
                screenParams.ScreenName != screenName)
            {
                screenParams.ScreenName = screenName;
                if (_screensStack.Count > 0 && ReferenceEquals(_screensStack.Peek(), viewContent))
                {
                    TopScreenChanged();
                }
            }
        }

        private void OnComponentAdded(AbstractNode node)
        {
            AddComponent(node, true);
        }

        private void OnComponentRemoved(AbstractNode node, ComponentRemoveMode mode)
        {
            RemoveComponent(node, true);
        }

        private void OnElapsed()
        {
            var stackSize = _screensStack.Count;
            // An empty stack reports nulls for both the view and the name.
            if (stackSize == 0)
            {
                _lastProducedTopNode = null;
                OnTopScreenChanged(null, null);
            }
            else if (stackSize > 0)
            {
                _lastProducedTopNode = _screensStack.Peek();
                var screenParams = _trackableScreens[_lastProducedTopNode];
                OnTopScreenChanged(screenParams.View, screenParams.ScreenName);
            }
        }

        private void AddComponent(AbstractNode node, bool produceOnTopChanged)
        {
            // The size before this call lets TryProduceOnTopChanged detect a change from nonempty
            // to empty.
            var oldStackSize = _screensStack.Count;

            if (_trackableScreens.TryGetValue(node, out TrackableScreenParams screenParams))
            {
                // The parent is pushed before its children are visited, so the deepest and latest
                // attached tracked node ends up on top.
                _screensStack.Push(node);
                screenParams.Added = true;
            }

            if (node is ContainerNode containerNode)
            {
                containerNode.ComponentAdded += OnComponentAdded;
                containerNode.ComponentRemoved += OnComponentRemoved;
                var children = containerNode.Children;
                // Children are walked with reporting suppressed, so a whole subtree produces a
                // single check at the top-level call.
                for (int i = 0; i < children.Count; i++)
                    AddComponent(children[i], false);
            }

            TryProduceOnTopChanged(produceOnTopChanged, oldStackSize);
        }

        private void RemoveComponent(AbstractNode node, bool produceOnTopChanged = true)
        {
            var oldStackSize = _screensStack.Count;

            if (node is ContainerNode containerNode)
            {
                containerNode.ComponentAdded -= OnComponentAdded;
                containerNode.ComponentRemoved -= OnComponentRemoved;
                var children = containerNode.Children;
                // Children are removed last to first and before the parent, the reverse of
                // AddComponent's push order, so nodes leave the stack from the top.
                for (int i = children.Count - 1; i >= 0; i--)
                    RemoveComponent(children[i], false);
            }

            if (_trackableScreens.TryGetValue(node, out TrackableScreenParams screenParams))
            {
                // Added is cleared after popping so that, if the node stayed buried, later unwinds
                // treat it as stale.
                RemoveFromStack(node);
                screenParams.Added = false;
            }

            TryProduceOnTopChanged(produceOnTopChanged, oldStackSize);
        }

        private void RemoveFromStack(AbstractNode node)
        {
            // Pops the node itself and any stale entries above it, meaning nodes no longer in the
            // dictionary or with Added false. It stops at the first other screen still in the
            // tree. Example: with stack A, B, C and C on top, removing B stops at C and leaves B
            // buried with Added false. A later removal of C pops C, then pops B as stale, and
            // stops at A.
            while (_screensStack.Count > 0)
            {
                var popNode = _screensStack.Peek();
                if (!ReferenceEquals(node, popNode) && _trackableScreens.ContainsKey(popNode) &&
                    _trackableScreens[popNode].Added)
                    break;
                
                _screensStack.Pop();
            }
        }

        private void TryProduceOnTopChanged(bool produceOnTopChanged, int oldStackSize)
        {
            if (produceOnTopChanged)
            {
                var stackSize = _screensStack.Count;
                // Restarts the timer when the stack has just become empty, or when the top differs
                // from the last reported node. For example, an old size of 2 and a new size of 0
                // triggers a restart, while 0 to 0 does not.
                if ((stackSize == 0 && stackSize != oldStackSize) ||
                    (stackSize > 0 && !ReferenceEquals(_lastProducedTopNode, _screensStack.Peek())))
				{
                    TopScreenChanged();
				}
            }
        }

        private void TopScreenChanged()
        {
            // Stopping, resetting and starting restart the countdown from zero, so OnElapsed runs
            // one interval after the latest change.
            _timer.Stop();
            _timer.Reset();
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Elapsed -= OnElapsed;
            _timer.Stop();
        }
    }
}
