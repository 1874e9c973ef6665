/*
 * Pages content along one axis in windows of a fixed size. A drag moves the position directly,
 * clamped to the scrollable range. On release, a target window index is chosen and a quad ease-out
 * interpolation, stepped by the frame pulse, animates to it. The scroll position is kept both as a
 * scalar on the active axis and as a vector, and the two are updated together. SetParams must run
 * before scrolling because it sets the maximum position and the last window index.
 */
using System;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.UI.ScrollBehavior
{
    public class FixedWindowScrollBehaviour : Monosyne.Scene.ScrollBehavior
    {
        private readonly ScrollMode _scrollMode;

        private readonly float _windowSize;

        private readonly IFramePulse _framePulse;

        private readonly InterpolateIntervalAction<Vector2D> _action;

        private readonly bool _allowScrollToClosestItemOnly;

        /// <summary>
        /// Vector form of the position. Its off-axis component carries over from earlier values,
        /// because ScrollPositionToVector only replaces the active axis.
        /// </summary>
        private Vector2D _currentScrollVector;

        private float _currentScrollPosition;

        /// <summary>
        /// Content length minus viewport length on the active axis, never below zero.
        /// </summary>
        private float _maxScrollPosition;

        /// <summary>
        /// For example, a maximum of 700 with windows of 300 gives ceil(2.33) = 3, and window 3 is
        /// later clamped to position 700.
        /// </summary>
        private int _lastWindowIndex;

        /// <summary>
        /// Kept between releases while an animation runs, so a fling during an animation steps from
        /// the previous target rather than from the current position.
        /// </summary>
        private int _targetWindowIndex;

        public FixedWindowScrollBehaviour(
            ScrollMode scrollMode,
            float windowSize,
            IFramePulse framePulse,
            bool allowScrollToClosestItemOnly = false,
            int scrollDurationMs = 500)
        {
            _scrollMode = scrollMode;
            _windowSize = windowSize;
            _framePulse = framePulse;
            _allowScrollToClosestItemOnly = allowScrollToClosestItemOnly;
            _action = new InterpolateIntervalAction<Vector2D>
            {
                InterpolateFunction = Vector2D.LinearInterpolationDelegate,
                TimeFunction = Quad.EaseOutOnUnitIntervalDelegate,
                DurationInMilliseconds = scrollDurationMs
            };
        }

        public override void Cancel()
        {
            _action.ValueChange -= UpdatePosition;
            _framePulse.FramePulsate -= OnUpdate;
            // Unlike OnUpdate, this ends the action without raising scroll finished.
            _action.End();
        }

        public override void Down(Vector2D position)
        {
            _action.ValueChange -= UpdatePosition;
            _framePulse.FramePulsate -= OnUpdate;
            ChangePositionInternal(VectorToScrollPosition(new Vector2D(-position.X, -position.Y)));
        }

        public override void Move(Vector2D position, float dx, float dy, float dt)
        {
            if (_action.IsDone == false)
                Cancel();
            var newPosition =
                VectorToScrollPosition(new Vector2D(_currentScrollVector.X - dx, _currentScrollVector.Y - dy));
            // For example, a position of 100 with dy = 30 gives 70, which is then kept within 0 to
            // the maximum.
            newPosition = MathHelper.Clamp(newPosition, 0, _maxScrollPosition);
            ChangePositionInternal(newPosition);
        }

        public override void Up(Vector2D position, float dx, float dy, float dt)
        {
            // Only the sign of the release delta matters here; it is not treated as a distance.
            var newPosition = VectorToScrollPosition(new Vector2D(dx, dy));
            if (_action.IsDone)
                _targetWindowIndex = GetClosestWindowIndex(_currentScrollPosition);
            if (FloatComparer.Default.Compare(newPosition, 0) != 0)
            {
                // With a window of 300 and a position of 400, dy = -50 gives ceil(450 / 300) = 2
                // and dy = 50 gives floor(350 / 300) = 1. Otherwise the target moves one window,
                // forward for a negative delta.
                if (_allowScrollToClosestItemOnly)
                    _targetWindowIndex = newPosition < 0
                        ? (int)Math.Ceiling((_currentScrollPosition - newPosition) / _windowSize)
                        : (int)Math.Floor((_currentScrollPosition - newPosition) / _windowSize);
                else
                    _targetWindowIndex += newPosition < 0 ? 1 : -1;
            }

            _targetWindowIndex = MathHelper.Clamp(_targetWindowIndex, 0, _lastWindowIndex);
            ScrollToWindow(_targetWindowIndex);
        }

        public override void SetParams(in Size scrollSize, in Size contentSize)
        {
            // Scroll modes other than Vertical and Horizontal leave the previous maximum
            // unchanged.
            switch (_scrollMode)
            {
                case ScrollMode.Vertical:
                    _maxScrollPosition = Math.Max(0, contentSize.Height - scrollSize.Height);
                    break;
                case ScrollMode.Horizontal:
                    _maxScrollPosition = Math.Max(0, contentSize.Width - scrollSize.Width);
                    break;
            }
            _lastWindowIndex = (int)Math.Ceiling(_maxScrollPosition / _windowSize);
        }

        public void ScrollToWindow(int windowIndex)
        {
            // Both handlers are detached before they are attached again, so a repeated call never
            // subscribes twice; the animation starts from the current vector.
            _framePulse.FramePulsate -= OnUpdate;
            _action.ValueChange -= UpdatePosition;
            _action.StartValue = new Vector2D();
            _action.EndValue = new Vector2D();
            _action.StartValue = _currentScrollVector;
            _action.EndValue = GetPositionByWindowIndex(windowIndex);
            _framePulse.FramePulsate += OnUpdate;
            _action.ValueChange += UpdatePosition;
            _action.Begin();
        }

        public void ScrollToClosestWindow()
        {
            ScrollTo(_currentScrollPosition);
        }

        public void ScrollTo(float contentOffset)
        {
            ScrollToWindow(GetClosestWindowIndex(contentOffset));
        }

        public void UpdatePosition(Vector2D position)
        {
            ChangePositionInternal(this.VectorToScrollPosition(position));
        }

        /// <summary>
        /// Compares the distance to the window boundaries below and above the position, with the
        /// upper boundary capped at the maximum; a tie goes to the lower one. With a window of 300
        /// and a maximum of 700, a position of 650 gives 50 against 50, so index 2; a position of
        /// 680 gives 80 against 20, so index 3.
        /// </summary>
        private int GetClosestWindowIndex(float position)
        {
            var startWindow = (int)Math.Floor(position / _windowSize);
            var endWindow = (int)Math.Ceiling(position / _windowSize);
            return Math.Abs(startWindow * _windowSize - position) >
                   Math.Abs(Math.Min(endWindow * _windowSize, _maxScrollPosition) - position)
                ? endWindow
                : startWindow;
        }

        private void OnUpdate(float time)
        {
            // Only the frame handler is detached here; UpdatePosition stays subscribed until the
            // next Cancel, Down or ScrollToWindow.
            if (_action.Step(time))
            {
                _framePulse.FramePulsate -= OnUpdate;
                OnScrollFinished();
            }
        }

        private Vector2D GetPositionByWindowIndex(int windowIndex)
        {
            // Clamping lands the last window, which may be partial, exactly on the maximum
            // position.
            var newPosition = MathHelper.Clamp(windowIndex * _windowSize, 0, _maxScrollPosition);
            return ScrollPositionToVector(newPosition);
        }

        private void ChangePositionInternal(float newPosition)
        {
            _currentScrollPosition = newPosition;
            _currentScrollVector = ScrollPositionToVector(_currentScrollPosition);
            OnChangePosition(_currentScrollVector);
        }

        private float VectorToScrollPosition(Vector2D vector)
        {
            // Returns the current position unchanged for modes other than Vertical and Horizontal.
            var retVal = _currentScrollPosition;
            switch (this._scrollMode)
            {
                case ScrollMode.Vertical:
                    retVal = vector.Y;
                    break;
                case ScrollMode.Horizontal:
                    retVal = vector.X;
                    break;
            }
            return retVal;
        }

        private Vector2D ScrollPositionToVector(float position)
        {
            var retVal = _currentScrollVector;
            switch (_scrollMode)
            {
                case ScrollMode.Vertical:
                    retVal.Y = position;
                    break;
                case ScrollMode.Horizontal:
                    retVal.X = position;
                    break;
            }
            return retVal;
        }
    }
}
