/*
 * Builds a horizontally scrolling strip of islands. A horizontally centered alignment node holds a
 * background canvas, the scroll area and an anchors canvas, ordered by DrawOrder -2, 0 and 1.
 * Islands sit in a fixed-size array by index. AlignIslands lays out the contiguous run of set
 * islands side by side on the scroll area's main layer, after which IsIslandAligned is true for
 * them. Dragging uses a sticky scroll behavior that reads island bounds from GetBounds, and
 * programmatic scrolls use an eased scroll-to action. Their events are re-raised as this view's
 * events, and each scroll or size change recomputes ViewportAlignment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Views;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandsScrollView :
        ContentViewBase,
        IIslandsScrollView,
        IStickyScrollBoundsProvider
    {
        /// <summary>
        /// Fraction of the viewport width at each end that counts as Left or Right alignment; a
        /// 1000-wide viewport gives 50 units.
        /// </summary>
        private const float ViewportAlignmentThreshold = .05F;
        
        /// <summary>
        /// Milliseconds, as assigned to DurationInMilliseconds.
        /// </summary>
        private const float DefaultScrollToDuration = 500;

        private readonly ScreenAlignmentNode _alignmentNode;
        private readonly IslandsScrollAreaNode _islandsScrollAreaNode;
        private readonly HorizontalStickyScrollBehavior _scrollBehavior;
        private readonly InterpolateIntervalAction<Vector2D> _scrollToAction;
        private readonly IIslandView[] _islands;
        /// <summary>
        /// Extra draw layers keyed by an ambient view's LayerId; PlayAmbientAnimationAsync skips
        /// views whose id is not in this map.
        /// </summary>
        private readonly Dictionary<string, ContainerNode> _layers;

        /// <summary>
        /// Empty default handlers let the events be raised without null checks.
        /// </summary>
        public event Action<HorizontalAlignment> ViewportAlignmentChanged = a => { };
        public event Action<float> ScrollOffsetChanged = a => { };
        public event Action ScrollFinished = () => { };
        public event Action ScrollFinishing = () => { };

        public IslandsScrollView(Game game, ScreenManager screenManager, int capacity)
        {
            _alignmentNode = new ScreenAlignmentNode(game)
            {
                HAlignment = HAlignment.Center
            };
            BackgroundCanvas = new ContainerNode(game)
            {
                DrawOrder = -2
            };
            _alignmentNode.AddChild(BackgroundCanvas);
            _islandsScrollAreaNode = new IslandsScrollAreaNode(game, screenManager)
            {
                DrawOrder = 0
            };
            _alignmentNode.AddChild(_islandsScrollAreaNode);
            _layers = new Dictionary<string, ContainerNode>
            {
                ["background_0"] = _islandsScrollAreaNode.CreateLayer(-1),
                ["background_1"] = _islandsScrollAreaNode.CreateLayer(-2),
                ["foreground_0"] = _islandsScrollAreaNode.CreateLayer(1),
                ["foreground_1"] = _islandsScrollAreaNode.CreateLayer(2)
            };
            AnchorsCanvas = new ContainerNode(game)
            {
                DrawOrder = 1
            };
            _alignmentNode.AddChild(AnchorsCanvas);
            _islands = new IIslandView[capacity];

            // Passing this view as IStickyScrollBoundsProvider lets the sticky behavior use
            // GetBounds.
            _scrollBehavior = new HorizontalStickyScrollBehavior(_islandsScrollAreaNode.FramePulse, this);
            _islandsScrollAreaNode.ScrollBehaviour = _scrollBehavior;
            // One action instance is shared by all scroll-to calls; ScrollToOffset changes its
            // duration before each scroll.
            _scrollToAction = CreateScrollToAction(DefaultScrollToDuration);
            _islandsScrollAreaNode.ScrollToBehaviour = new ConfigurableScrollToBehavior(
                _islandsScrollAreaNode.FramePulse,
                _scrollToAction);
            _islandsScrollAreaNode.Scroll += OnScroll;
            _islandsScrollAreaNode.ScrollBehaviour.ScrollFinished += OnScrollFinished;
            _islandsScrollAreaNode.ScrollToBehaviour.ScrollFinished += OnScrollFinished;
            _islandsScrollAreaNode.ViewportSizeChanged += OnChanged;
            _islandsScrollAreaNode.ContentSizeChanged += OnChanged;
            _scrollBehavior.ScrollFinishing += OnScrollFinishing;

            Control = new IslandsScrollControl(this);
        }

        private static InterpolateIntervalAction<Vector2D> CreateScrollToAction(float duration)
        {
            // Linear vector interpolation with quadratic ease-out timing, so the scroll starts
            // fast and slows near the target.
            var action = new InterpolateIntervalAction<Vector2D>
            {
                InterpolateFunction = Vector2D.LinearInterpolationDelegate,
                TimeFunction = Quad.EaseOutOnUnitIntervalDelegate
            };
            action.DurationInMilliseconds = duration;
            return action;
        }

        private float ContentWidth => _islandsScrollAreaNode.ContentSize.Width;

        /// <summary>
        /// Largest valid offset, for example content 5000 wide and viewport 1200 give 3800.
        /// </summary>
        private float MaxScrollOffset => ContentWidth - ViewportWidth;

        public override ContainerNode Content =>_alignmentNode;

        public IIslandsScrollControl Control { get; }

        public IReadOnlyList<IIslandView> Islands => _islands;

        public ContainerNode BackgroundCanvas { get; }

        public ContainerNode AnchorsCanvas { get; }

        public HorizontalAlignment ViewportAlignment { get; private set; }

        public float ViewportWidth => _islandsScrollAreaNode.ViewportSize.Width;

        public float ScrollOffset
        {
            // The getter clamps too, so the reported value stays within 0..MaxScrollOffset even
            // when the node's raw offset lies outside.
            get => MathHelper.Clamp(_islandsScrollAreaNode.ContentOffset.X, 0, MaxScrollOffset);
            set
            {
                var validOffset = MathHelper.Clamp(value, 0, MaxScrollOffset);
                _islandsScrollAreaNode.ContentOffset = new Vector2D(validOffset, 0);
            }
        }

        public float WheelScrollSensitivity
        {
            get => _islandsScrollAreaNode.WheelSensitivity;
            set => _islandsScrollAreaNode.WheelSensitivity = value;
        }

        public void SetIsland(IIslandView islandView, int index)
        {
            // Each slot can be set once; a second set throws, and an index beyond capacity fails
            // on the array access.
            if (_islands[index] != null) throw new ArgumentException("Already set");
            _islands[index] = islandView;
        }

        public bool IsIslandAligned(int index)
        {
            var islandView = _islands[index];
            // Aligned means set and attached to a parent, which AlignIslands does for its run.
            return islandView != null && islandView.HasParent();
        }
        
        public void AlignIslands(int index)
        {
            // First walks left to find the start of the contiguous run of set slots, then lays out
            // forward until the next empty slot. With slots [A, B, null, D] and index 1, the run
            // starts at 0: A goes to 0, B to A's width, and layout stops at slot 2, leaving D out.
            index--;
            while (index >= 0)
            {
                if (_islands[index] == null) break;
                index--;
            }

            var offset = 0;
            index++;
            while (index < _islands.Length)
            {
                if (_islands[index] == null) break;
                var islandView = _islands[index];
                var islandContent = islandView.Content;
                islandContent.TransformModel.PositionX = offset;
                // Earlier islands get higher DrawOrder; with capacity 4, slot 0 gets 4 and slot 3
                // gets 1.
                islandContent.DrawOrder = _islands.Length - index;
                offset += islandContent.BoundingRect.Width;
                if (!islandView.HasParent())
                    _islandsScrollAreaNode.MainLayer.AddChild(islandView.Content);

                index++;
            }
            // Recomputed after repositioning so that ContentWidth and MaxScrollOffset reflect the
            // new layout.
            _islandsScrollAreaNode.UpdateContentSize();
        }

        public void CancelScrolling()
        {
            _islandsScrollAreaNode.ScrollBehaviour.Cancel();
            _islandsScrollAreaNode.ScrollToBehaviour.Cancel();
        }

        public Task FocusOnNodeAsync(AbstractNode node, float duration)
        {
            // Subscribes before starting the scroll so a finish raised during FocusOnNode is not
            // missed; the task completes on the next ScrollFinished.
            var task = TaskUtils.FromEvent(e => ScrollFinished += e, e => ScrollFinished -= e);
            FocusOnNode(node, duration);
            return task;

        }

        public void FocusOnNode(AbstractNode node, float duration)
        {
            var nodePosition = node.CalculateRelativePosition(_islandsScrollAreaNode.MainLayer).X;
            var nodeBounds = node.BoundingRect;
            // Centers the node. A node at 3000 with bounds x 0 and width 400 in a 1200 viewport
            // gives 3000+0+200-600 = 2600.
            var offset = nodePosition + nodeBounds.X
                                     + nodeBounds.Width / 2f
                                     - ViewportWidth / 2f;
            ScrollToOffset(offset, duration);
        }

        public void ScrollToOffset(float offset, float duration)
        {
            offset = MathHelper.Clamp(offset, 0, MaxScrollOffset);
            // A negative duration selects the 500 ms default; zero and positive values are used as
            // given.
            _scrollToAction.DurationInMilliseconds = duration < 0
                ? DefaultScrollToDuration
                : duration;
            _islandsScrollAreaNode.ScrollTo(new Vector2D(offset, 0));
        }

        public async Task PlayAmbientAnimationAsync(
            int islandIndex,
            IAmbientAnimationView view,
            CancellationToken token)
        {
            if (!IsIslandAligned(islandIndex)) return;
            if (!_layers.TryGetValue(view.LayerId, out var layer)) return;

            // The ambient view is placed at the island's origin and stays in its layer only while
            // it plays.
            view.Content.TransformModel.Position = _islands[islandIndex].Content.TransformModel.Position;
            layer.AddChild(view);
            await view.PlayAsync(token);
            layer.RemoveChild(view);
        }
        
        public Task PlayEmbeddedAnimationAsync(
            int islandIndex,
            string animation,
            CancellationToken token)
        {
            if (!IsIslandAligned(islandIndex)) return Task.CompletedTask;

            return _islands[islandIndex].PlaySafeAsync(animation, token);
        }

        /// <summary>
        /// Only islands attached to a parent contribute, matching IsIslandAligned.
        /// </summary>
        public IEnumerable<Rectangle> GetBounds() => _islands
            .Where(i => i != null && i.HasParent())
            .Select(i => i.Bounds);

        public IIslandView GetIsland(int index) => _islands[index];

        protected override void OnDispose()
        {
            // Handlers are detached before the scroll area is disposed.
            _scrollBehavior.ScrollFinishing -= OnScrollFinishing;
            _islandsScrollAreaNode.ContentSizeChanged -= OnChanged;
            _islandsScrollAreaNode.ViewportSizeChanged -= OnChanged;
            _islandsScrollAreaNode.ScrollToBehaviour.ScrollFinished -= OnScrollFinished;
            _islandsScrollAreaNode.ScrollBehaviour.ScrollFinished -= OnScrollFinished;
            _islandsScrollAreaNode.Scroll -= OnScroll;
            _alignmentNode.RemoveChild(_islandsScrollAreaNode, ComponentRemoveMode.Dispose);
            _alignmentNode.RemoveChild(BackgroundCanvas, ComponentRemoveMode.Dispose);
            _alignmentNode.RemoveChild(AnchorsCanvas, ComponentRemoveMode.Dispose);
        }

        private void OnScrollFinishing()
        {
            ScrollFinishing();
        }

        private void OnScroll(Vector2D offset)
        {
            ScrollOffsetChanged(offset.X);
            HandleViewportAlignment();
        }

        private void OnScrollFinished() => ScrollFinished();

        private void OnChanged() => HandleViewportAlignment();


        private void HandleViewportAlignment()
        {
            // With viewport 1000 the threshold is 50. For a maximum offset of 3000, offset 20
            // gives Left, 2960 gives Right, and anything between gives Center.
            var threshold = ViewportWidth * ViewportAlignmentThreshold;
            HorizontalAlignment alignment;
            if (ScrollOffset < threshold) alignment = HorizontalAlignment.Left;
            else if (ScrollOffset > MaxScrollOffset - threshold) alignment = HorizontalAlignment.Right;
            else alignment = HorizontalAlignment.Center;

            // The event fires only when the alignment actually changes.
            if (ViewportAlignment != alignment)
            {
                ViewportAlignment = alignment;
                ViewportAlignmentChanged(alignment);
            }
        }
    }
}
