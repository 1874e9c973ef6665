/*
 * Provides a scrollable viewport over a content container. The scroll position is stored as the
 * values of two optional progress-bar nodes rather than as a pixel offset. Touch drags, wheel
 * events, scroll-bar drags, ContentOffset and ScrollTo all end in SetScrollPosition, which turns a
 * pixel offset into progress, updates the scroll bars and raises Scroll. A scroll behaviour turns
 * touch and wheel input into position changes, and a scroll-to behaviour animates toward a target;
 * both report back through events wired in their property setters. Viewport and content sizes must
 * reach the scroll behaviour and the bars whenever either changes, which the size setters and
 * OnInitialize do.
 */
using System;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Utils;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets.Nodes
{
    public class ProgressScrollAreaNode : WidgetNode
    {
        /// <summary>
        /// Raised with the horizontal and vertical progress values after each position change that
        /// SetScrollPosition applies.
        /// </summary>
        public event Action<float, float> Scroll;

        /// <summary>
        /// Last touch sample of the current gesture, used for per-event deltas and elapsed time; it
        /// is null when no gesture is tracked, so the scroll logic ignores move and up events that
        /// have no preceding down.
        /// </summary>
        private Touch _prevTouch;
        private TapBehaviour _tapBehaviour;
        private ScrollBehavior _scrollBehavior;
        private ScrollToBehavior _scrollToBehavior;
        private AbstractScrollBarNode _hBar;
        private AbstractScrollBarNode _vBar;
        private Monosyne.Size _viewPortSize;
        /// <summary>
        /// Set once a drag passes MoveThreshold; from then until release the content's own touch is
        /// cancelled and its events are blocked.
        /// </summary>
        private bool _isScrolling;

        private ProgressBarNode _hProgressNode;
        private ProgressBarNode _vProgressNode;

        protected ContainerNode ContentView;

        public static float DefaultWheelSensitivity = 1.0f;
        /// <summary>
        /// Compared against a squared distance, so 15*15 = 225 means a drag must travel more than
        /// 15 units.
        /// </summary>
        public static float DefaultMoveThreshold = 15.0f*15.0f;
        public bool WheelDisabled;
        public bool TapDisabled;
        public float WheelSensitivity;
        public float MoveThreshold;

        /// <summary>
        /// ContentView is created before the behaviours are assigned because the ScrollBehaviour
        /// setter reads its bounds; the viewport is still zero at this point, so OnInitialize sends
        /// the real sizes later.
        /// </summary>
        public ProgressScrollAreaNode(Game game, Monosyne.Size contentSize, int capacity = 0) : base(game, capacity)
        {
            WheelSensitivity = DefaultWheelSensitivity;
            MoveThreshold = DefaultMoveThreshold;

            ContentView = new ContainerNode(game) { BoundingRect = new Monosyne.Rectangle(0, 0, contentSize.Width, contentSize.Height) };
            AddChild(ContentView);

            TapBehaviour = new DefaultTapBehaviour();
            ScrollBehaviour = new BounceableScrollBehavior(FramePulse);
            ScrollToBehaviour = new InterpolateScrollToBehavior(FramePulse);

            // Uses the static default, not the instance MoveThreshold field.
            TapBehaviour.Threshold = DefaultMoveThreshold;
        }

        public Monosyne.Size ViewportSize
        {
            get { return _viewPortSize; }
            set
            {
                // Only a changed size reaches ViewPortChanging and its refresh of the bars and the
                // behaviour.
                if (!Monosyne.Size.Equals(in _viewPortSize, in value))
                {
                    ViewPortChanging(value);
                }
            }
        }

        public Monosyne.Size ContentSize
        {
            get { return ContentView.BoundingRect.Size(); }
            set
            {
                Monosyne.Rectangle.ToSize(in ContentView.BoundingRect, out var size);
                if (!Monosyne.Size.Equals(in size, in value))
                {
                    ContentChanging(value);
                }
            }
        }

        public Vector2D ContentOffset
        {
            // CurrentProgressToOffset keeps offsets negative, so negating it gives callers
            // positive offsets.
            get { return new Vector2D(-CurrentProgressToOffset().X, -CurrentProgressToOffset().Y); }

            set
            {
                // Cancels any running fling or animation so that it does not overwrite the
                // position set here.
                _scrollBehavior?.Cancel();
                _scrollToBehavior?.Cancel();
                SetScrollPosition(value);
            }
        }

        public ProgressBarNode HProgressNode
        {
            get { return _hProgressNode; }
            set
            {
                _hProgressNode = value;
                // The bars only update when their matching progress node exists, so their
                // parameters are refreshed on every replacement, including a null one.
                UpdateScrollBarParams();
            }
        }

        public ProgressBarNode VProgressNode
        {
            get { return _vProgressNode; }
            set
            {
                _vProgressNode = value;
                UpdateScrollBarParams();
            }
        }

        public float HProgress
        {
            get => HProgressNode?.Numeric.Value ?? 0;
            set
            {
                if (HProgressNode != null)
                {
                    // Writing the value directly moves the view and the bars, but this path does
                    // not raise Scroll.
                    HProgressNode.Numeric.Value = value;
                    UpdateScrollBars();
                }
            }
        }

        public float VProgress
        {
            get => VProgressNode?.Numeric.Value ?? 0;
            set
            {
                if (VProgressNode != null)
                {
                    VProgressNode.Numeric.Value = value;
                    UpdateScrollBars();
                }
            }
        }

        /// <summary>
        /// Scrollable range in pixels: how far the content extends past the viewport, negative when
        /// the content is smaller.
        /// </summary>
        private float HScrollSize => ContentView.BoundingRect.Size().Width - ViewportSize.Width;

        private float VScrollSize => ContentView.BoundingRect.Size().Height - ViewportSize.Height;

        private float HProgressSize => HProgressNode?.Numeric.Max ?? 1 - HProgressNode?.Numeric.Min ?? 0;

        private float VProgressSize => VProgressNode?.Numeric.Max ?? 1 - VProgressNode?.Numeric.Min ?? 0;

        public override PropertyMap GetPropertyMap()
        {
            return NodePropertyMap;
        }

        public void AddContent(AbstractNode item)
        {
            if (item != null)
            {
                ContentView.AddChild(item);
            }
        }

        /// <summary>
        /// Stops any fling, then animates from the current offset to the target; the animation
        /// reports each step through SetScrollPosition.
        /// </summary>
        public void ScrollTo(Vector2D offset)
        {
            _scrollBehavior?.Cancel();
            _scrollToBehavior?.Begin(ContentOffset, offset);
        }

        public void RemoveContent(AbstractNode item, ComponentRemoveMode mode)
        {
            if (item != null)
            {
                ContentView.RemoveChild(item, mode);
            }
        }

        /// <summary>
        /// Maps progress to a positive pixel offset. With a progress size of 1, hProgress 0.5 and
        /// content 1000 wide in a 400 viewport, x = 0.5 * 600 / 1 = 300. A progress size within
        /// epsilon of zero gives 0 instead of dividing by it.
        /// </summary>
        public Vector2D CalculateProgressToOffset(float hProgress, float vProgress)
        {
            var x = Math.Abs(HProgressSize - 0.0f) > float.Epsilon
                ? hProgress * HScrollSize / HProgressSize
                : 0.0f;
            var y = Math.Abs(VProgressSize - 0.0f) > float.Epsilon
                ? vProgress * VScrollSize / VProgressSize
                : 0.0f;
            return new Vector2D(x, y);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // When no viewport was set before initialization, it falls back first to this node's
            // own bounds and then to the parent's.
            if (Monosyne.Size.IsValueZero(in _viewPortSize))
            {
                Monosyne.Rectangle.ToSize(in BoundingRect, out _viewPortSize);
            }

            if (Monosyne.Size.IsValueZero(in _viewPortSize) && (Parent != null))
            {
                Monosyne.Rectangle.ToSize(in Parent.BoundingRect, out _viewPortSize);
            }

            // An unset touchable area defaults to the viewport rectangle at the origin.
            if (Monosyne.Rectangle.IsValueEmpty(in TouchableArea))
            {
                TouchableArea = new Monosyne.Rectangle(0, 0, _viewPortSize.Width, _viewPortSize.Height);
            }


            UpdateScrollBarParams();

            // The sizes are sent again here because the constructor configured the behaviour while
            // the viewport was still zero.
            if (_scrollBehavior != null)
            {
                _scrollBehavior.SetParams(in _viewPortSize, ContentView.BoundingRect.Size());
            }
        }

        /// <summary>
        /// Compares the offset with CurrentProgressToOffset and, when they differ, stores it as
        /// progress, moves the bars and raises Scroll; when they are equal nothing changes and
        /// nothing is raised.
        /// </summary>
        private void SetScrollPosition(Vector2D offset)
        {
            var hOffset = CurrentProgressToOffset();
            if (!Vector2D.Equals(in hOffset, in offset))
            {
                SetProgress(offset);
                UpdateScrollBars();
                Scroll?.Invoke(HProgress, VProgress);
            }
        }

        /// <summary>
        /// The behaviour moves from the negated offset it is given, so its position is negated back.
        /// </summary>
        private void OnScrollBehaviourChangePosition(Vector2D position)
        {
            SetScrollPosition(new Vector2D(-position.X, -position.Y));
        }

        /// <summary>
        /// Built once per type; it exposes the viewport size, content size and offset under string
        /// keys for generic property access.
        /// </summary>
        private static readonly PropertyMap NodePropertyMap = RegisterNodeProperties(new PropertyMap());

        private static PropertyMap RegisterNodeProperties(PropertyMap map)
        {
            map.Register<ProgressScrollAreaNode, Monosyne.Size>(
                "ViewPortSize",
                (o, v) => o.ViewportSize = v,
                (o) => o.ViewportSize,
                default);
            map.Register<ProgressScrollAreaNode, Monosyne.Size>(
                "ContentSize",
                (o, v) => o.ContentSize = v,
                (o) => o.ContentSize,
                default);
            map.Register<ProgressScrollAreaNode, Vector2D>(
                "ContentOffset",
                (o, v) => o.ContentOffset = v,
                (o) => o.ContentOffset,
                default);
            return RegisterProperties(map);
        }

        /// <summary>
        /// Same mapping as CalculateProgressToOffset, but it reads the current progress and negates
        /// the result, so progress 0.5 over a 600-pixel range gives -300.
        /// </summary>
        private Vector2D CurrentProgressToOffset()
        {
            var x = Math.Abs(HProgressSize - 0.0f) > float.Epsilon
                ? -HProgress * HScrollSize / HProgressSize
                : 0.0f;
            var y = Math.Abs(VProgressSize - 0.0f) > float.Epsilon
                ? -VProgress * VScrollSize / VProgressSize
                : 0.0f;
            return new Vector2D(x, y);
        }

        /// <summary>
        /// Inverse of CurrentProgressToOffset. A zero scroll size gives zero progress instead of
        /// dividing by it.
        /// </summary>
        private void SetProgress(Vector2D offset)
        {
            HProgress = Math.Abs(HScrollSize) > float.Epsilon ? offset.X / HScrollSize * HProgressSize : 0.0f;
            VProgress = Math.Abs(VScrollSize) > float.Epsilon ? offset.Y / VScrollSize * VProgressSize : 0.0f;
        }

        /// <summary>
        /// Replacing the tap behaviour moves the PointTouch and PointTouchUp handlers to the new
        /// instance, so the old one no longer calls into this node.
        /// </summary>
        public TapBehaviour TapBehaviour
        {
            get { return _tapBehaviour; }
            set
            {
                if (_tapBehaviour != null)
                {
                    _tapBehaviour.PointTouch -= OnPointTouch;
                    _tapBehaviour.PointTouchUp -= OnPointTouchUp;
                }

                _tapBehaviour = value;

                if (_tapBehaviour != null)
                {
                    _tapBehaviour.PointTouch += OnPointTouch;
                    _tapBehaviour.PointTouchUp += OnPointTouchUp;
                }
            }
        }

        /// <summary>
        /// Hooks for subclasses; the base class does nothing with taps.
        /// </summary>
        protected virtual void OnPointTouch(Vector2D point) { }

        protected virtual void OnPointTouchUp(Vector2D point) { }

        /// <summary>
        /// Pointer events reach the children only when their location lies inside this node, and
        /// touch events are marked ignored after the children have seen them. All other events pass
        /// through unchanged.
        /// </summary>
        protected override void ProceedToChildren(Event e)
        {
            if (e is AbstractPointerEvent pointerEvent)
            {
                if (IsInPoint(pointerEvent.Touch.Location))
                {
                    base.ProceedToChildren(e);

                    if (e is AbstractTouchEvent)
                    {
                        e.Ignore();
                    }
                }
            }
            else
            {
                base.ProceedToChildren(e);
            }
        }

        public override void ProcessEvent(Event e)
        {
            if (e is AbstractTouchEvent ate)
            {
                // The content receives touch events first; the event is then marked ignored before
                // base processing.
                ContentView.SendEvent((Event)ate);
                e.Ignore();
            }
            base.ProcessEvent(e);
        }

        public override void DispatchEvent(Event e)
        {
            // A wheel event is handled only when wheel input is enabled and the event lies inside
            // the node; once inside, it is accepted even when there is no scroll behaviour.
            if ((!Disabled) && (!WheelDisabled) && (e is WheelEvent we) && (IsInPoint(we.Touch.Location)))
            {
                if (_scrollBehavior != null)
                {
                    // Dropping the tracked touch and cancelling the content's touch stop any drag
                    // in progress and any pending tap in the content.
                    _prevTouch = null;
                    ContentView.SendEvent((Event)new CancelTouchEvent(we.Touch));

                    ShowScrollBars();

                    var xDistance = WheelSensitivity * we.WheelDelta;
                    var yDistance = xDistance;

                    // The two distances go to Up in swapped order, so the value left non-zero
                    // lands in the slot OnTouch uses for dx only when the content fits vertically.
                    // Example: a vertical wheel delta of 120 with sensitivity 1, and content 300
                    // high in a 400 viewport, sets xDistance to 0, so 120 goes into the dx slot.
                    // With taller content, yDistance becomes 0 and 120 goes into the dy slot.
                    if (we.Direction == Direction.Y)
                    {
                        if (_viewPortSize.Height >= ContentView.BoundingRect.Height)
                        {
                            xDistance = 0;
                        }
                        else
                        {
                            yDistance = 0;
                        }
                    }
                    else if (we.Direction == Direction.X)
                    {
                        if (_viewPortSize.Width >= ContentView.BoundingRect.Width)
                        {
                            yDistance = 0;
                        }
                        else
                        {
                            xDistance = 0;
                        }
                    }

                    var currentOffset = CurrentProgressToOffset();

                    // A Down followed at once by an Up with a time of 1 hands the wheel step to
                    // the behaviour as a release from the current offset.
                    _scrollBehavior.Down(currentOffset);
                    _scrollBehavior.Up(currentOffset, yDistance, xDistance, 1);
                }

                we.Accept(this);
            }

            base.DispatchEvent(e);
        }

        protected override void OnTouch(AbstractTouchEvent e)
        {
            // With taps disabled, neither scrolling nor tap handling runs and the event is not
            // accepted.
            if (TapDisabled)
            {
                return;
            }

            var touch = e as TouchEvent;
            var move = e as MoveEvent;
            var up = e as UpEvent;
            var cancelTouch = e as CancelTouchEvent;
            var currentOffset = CurrentProgressToOffset();
            if (_scrollBehavior != null)
            {
                if (touch != null)
                {
                    // Starting a gesture records the first sample, stops any ScrollTo animation
                    // and captures the touch so that later move and up events come here.
                    _prevTouch = e.Touch;

                    _scrollBehavior.Down(currentOffset);
                    _isScrolling = false;

                    _scrollToBehavior?.Cancel();

                    touch.Capture(this);
                }
                else if (move != null)
                {
                    if (_prevTouch != null)
                    {
                        // The delta from the previous sample drives scrolling, while the threshold
                        // check uses the total distance from the gesture's start touch.
                        float dx = move.MoveTouch.Location.X - _prevTouch.Location.X;
                        float dy = move.MoveTouch.Location.Y - _prevTouch.Location.Y;

                        if (!_isScrolling)
                        {
                            var startLocation = move.Touch.Location;
                            var endLocation = move.MoveTouch.Location;
                            float distanceX = startLocation.X - endLocation.X;
                            float distanceY = startLocation.Y - endLocation.Y;
                            // Example: a start at (100,100) and a current point at (110,112) give
                            // 10*10 + 12*12 = 244 > 225, so scrolling begins.
                            _isScrolling = distanceX * distanceX + distanceY * distanceY > MoveThreshold;
                            if (_isScrolling)
                            {
                                // Once scrolling starts, the content's pending touch is cancelled
                                // and its events are blocked, so a drag does not also act as a tap
                                // on a child.
                                ContentView.SendEvent((Event)new CancelTouchEvent(move.Touch));
                                ContentView.BlockEvents = true;
                                ShowScrollBars();
                            }
                        }

                        // The time between the two samples is passed along with the delta.
                        _scrollBehavior.Move(currentOffset, dx, dy, (float)(move.MoveTouch.Time - _prevTouch.Time));
                        _prevTouch = move.MoveTouch;
                    }
                }
                else if (up != null)
                {
                    if (_prevTouch != null)
                    {
                        float dx = up.UpTouch.Location.X - _prevTouch.Location.X;
                        float dy = up.UpTouch.Location.Y - _prevTouch.Location.Y;
                        // Releases with the final delta and time, and unblocks the content for the
                        // next gesture.
                        _scrollBehavior.Up(currentOffset, dx, dy, (float)(up.UpTouch.Time - _prevTouch.Time));
                        _prevTouch = null;
                        _isScrolling = false;
                        ContentView.BlockEvents = false;
                    }
                }
                else if (cancelTouch != null)
                {
                    if (_prevTouch != null)
                    {
                        // A cancel releases with zero delta and zero time.
                        _scrollBehavior.Up(currentOffset, 0, 0, 0);
                        _prevTouch = null;
                        _isScrolling = false;
                        ContentView.BlockEvents = false;
                    }
                }
            }

            if (_tapBehaviour != null)
            {
                if (touch != null)
                {
                    // Tap points are converted from world coordinates into this node's local space
                    // with the inverse world transform before they are passed on.
                    var point = new Vector2D(e.Touch.Location);
                    TransformOrigin2D.InvertTransformVector(
                        in TransformModel.WorldTransform, in point, out var p);
                    _tapBehaviour.OnDown(p);
                }
                else if (move != null)
                {
                    var startPoint = new Vector2D(move.Touch.Location);
                    TransformOrigin2D.InvertTransformVector(
                        in TransformModel.WorldTransform, in startPoint, out var sp);

                    var endPoint = new Vector2D(move.MoveTouch.Location);
                    TransformOrigin2D.InvertTransformVector(
                        in TransformModel.WorldTransform, in endPoint, out var ep);

                    // A move passes both the gesture's start point and its current point, each
                    // converted to local space.
                    _tapBehaviour.OnMove(sp, ep);
                }
                else if (up != null)
                {
                    var point = new Vector2D(up.UpTouch.Location);
                    TransformOrigin2D.InvertTransformVector(
                        in TransformModel.WorldTransform, in point, out var p);
                    _tapBehaviour.OnUp(p);
                }
                else if (cancelTouch != null)
                {
                    var point = new Vector2D(cancelTouch.Touch.Location);
                    TransformOrigin2D.InvertTransformVector(
                        in TransformModel.WorldTransform, in point, out var p);
                    _tapBehaviour.OnCancel(p);
                }
            }

            // Touch events are accepted whenever taps are enabled, even when neither behaviour is
            // set.
            e.Accept(this);
        }

        public ScrollBehavior ScrollBehaviour
        {
            get { return _scrollBehavior; }
            set
            {
                // Handlers move from the old behaviour to the new one, and the new behaviour
                // receives the current sizes before its events are hooked.
                if (_scrollBehavior != null)
                {
                    _scrollBehavior.ChangePosition -= OnScrollBehaviourChangePosition;
                    _scrollBehavior.ScrollFinished -= OnScrollFinished;
                }

                _scrollBehavior = value;

                if (_scrollBehavior != null)
                {
                    _scrollBehavior.SetParams(in _viewPortSize, ContentView.BoundingRect.Size());
                    _scrollBehavior.ChangePosition += OnScrollBehaviourChangePosition;
                    _scrollBehavior.ScrollFinished += OnScrollFinished;
                }
            }
        }

        public ScrollToBehavior ScrollToBehaviour
        {
            get { return _scrollToBehavior; }
            set
            {
                // This behaviour's ChangePosition is wired straight to SetScrollPosition, unlike
                // the scroll behaviour, whose positions are negated in
                // OnScrollBehaviourChangePosition first.
                if (_scrollToBehavior != null)
                {
                    _scrollToBehavior.ChangePosition -= SetScrollPosition;
                    _scrollToBehavior.ScrollFinished -= OnScrollFinished;
                }

                _scrollToBehavior = value;

                if (_scrollToBehavior != null)
                {
                    _scrollToBehavior.ChangePosition += SetScrollPosition;
                    _scrollToBehavior.ScrollFinished += OnScrollFinished;
                }
            }
        }

        /// <summary>
        /// When either behaviour finishes, snaps the resting position to whole pixels and hides the
        /// bars. Example: an internal offset of -123.6 rounds to -124 and is set back as 124.
        /// </summary>
        private void OnScrollFinished()
        {
            var offset = CurrentProgressToOffset();
            SetScrollPosition(new Vector2D(-(float)System.Math.Round(offset.X), -(float)System.Math.Round(offset.Y)));
            HideScrollBars();
        }

        public AbstractScrollBarNode HorizontalBar
        {
            get { return _hBar; }
            set
            {
                if (_hBar != null)
                {
                    _hBar.Dragging -= _hBar_Dragging;
                }

                _hBar = value;

                if (_hBar != null)
                {
                    _hBar.Dragging += _hBar_Dragging;
                }

                // Before initialization the viewport may still be unset; OnInitialize refreshes
                // the bar parameters at that point instead.
                if (IsInitialized)
                {
                    UpdateScrollBarParams();
                }
            }
        }

        public AbstractScrollBarNode VerticalBar
        {
            get { return _vBar; }
            set
            {
                if (_vBar != null)
                {
                    _vBar.Dragging -= _vBar_Dragging;
                }

                _vBar = value;

                if (_vBar != null)
                {
                    _vBar.Dragging += _vBar_Dragging;
                }

                if (IsInitialized)
                {
                    UpdateScrollBarParams();
                }
            }
        }

        /// <summary>
        /// Clamps a dragged horizontal offset to the range from 0 to content width minus viewport
        /// width, rounds it and keeps the current vertical offset. Example: content 1000 wide,
        /// viewport 400 and a drag to 650 give 600. Content narrower than the viewport makes max
        /// negative, and the clamp to 0 then wins.
        /// </summary>
        void _hBar_Dragging(float xOffset)
        {
            int max = ContentView.BoundingRect.Width - _viewPortSize.Width;
            if (xOffset > max)
            {
                xOffset = max;
            }

            if (xOffset < 0)
            {
                xOffset = 0;
            }

            ContentOffset = new Vector2D(
                MathHelper.Round(xOffset),
                -CurrentProgressToOffset().Y);
        }

        /// <summary>
        /// Vertical counterpart: clamps to the range from 0 to content height minus viewport
        /// height, and keeps the current horizontal offset.
        /// </summary>
        void _vBar_Dragging(float yOffset)
        {
            int max = ContentView.BoundingRect.Height - _viewPortSize.Height;
            if (yOffset > max)
            {
                yOffset = max;
            }

            if (yOffset < 0)
            {
                yOffset = 0;
            }

            ContentOffset = new Vector2D(
                -CurrentProgressToOffset().X,
                MathHelper.Round(yOffset));
        }

        /// <summary>
        /// Moves each bar to the current offset as a positive position; a bar without its matching
        /// progress node is left alone.
        /// </summary>
        void UpdateScrollBars()
        {
            var offset = CurrentProgressToOffset();

            if ((_hBar != null) && (HProgressNode != null))
            {
                _hBar.NumericBar.ContentPosition = -offset.X;
            }

            if ((_vBar != null) && (VProgressNode != null))
            {
                _vBar.NumericBar.ContentPosition = -offset.Y;
            }
        }

        void ShowScrollBars()
        {
            if (_hBar != null) { _hBar.Show(); }
            if (_vBar != null) { _vBar.Show(); }
        }

        void HideScrollBars()
        {
            if (_hBar != null) { _hBar.Hide(); }
            if (_vBar != null) { _vBar.Hide(); }
        }

        /// <summary>
        /// Gives each bar the current position, the viewport extent and the content extent; a bar
        /// without its matching progress node is skipped.
        /// </summary>
        void UpdateScrollBarParams()
        {
            var offset = CurrentProgressToOffset();

            if ((_hBar != null) && (HProgressNode != null))
            {
                _hBar.NumericBar.SetContentParameters(
                    -offset.X, _viewPortSize.Width, ContentView.BoundingRect.Width);
            }

            if ((_vBar != null) && (VProgressNode != null))
            {
                _vBar.NumericBar.SetContentParameters(
                    -offset.Y, _viewPortSize.Height, ContentView.BoundingRect.Height);
            }
        }

        /// <summary>
        /// Stores the new viewport, then refreshes the bars and the scroll behaviour's sizes; an
        /// override that skips the base leaves all three unchanged.
        /// </summary>
        protected virtual void ViewPortChanging(in Monosyne.Size size)
        {
            _viewPortSize = size;
            UpdateScrollBarParams();

            if (_scrollBehavior != null)
            {
                _scrollBehavior.SetParams(in _viewPortSize, ContentView.BoundingRect.Size());
            }
        }

        /// <summary>
        /// The content is resized by replacing the container's bounds at the origin, followed by
        /// the same refresh as for a viewport change.
        /// </summary>
        protected virtual void ContentChanging(in Monosyne.Size size)
        {
            ContentView.BoundingRect = new Monosyne.Rectangle(0, 0, size.Width, size.Height);
            UpdateScrollBarParams();

            if (_scrollBehavior != null)
            {
                _scrollBehavior.SetParams(in _viewPortSize, ContentView.BoundingRect.Size());
            }
        }

    }
}
