// Stand-in for the Monosyne game engine: scrolling behaviours of scroll areas and tables, and scene enums.
using System;
using Monosyne.Actions.Interval;
using Monosyne.Utils.Tweeners;

namespace Monosyne.Scene
{
    /// <summary>Turns touch movement into a scroll position; raises ChangePosition and ScrollFinished.</summary>
    public abstract class ScrollBehavior
    {
        public event Action<Vector2D> ChangePosition;

        public event Action ScrollFinished;


        public virtual void SetParams(in Size scrollSize, in Size contentSize)
        {
        }


        public virtual void Down(Vector2D position)
        {
        }


        public virtual void Move(Vector2D position, float dx, float dy, float dt) => OnChangePosition(new Vector2D(position.X + dx, position.Y + dy));


        public virtual void Up(Vector2D position, float dx, float dy, float dt) => OnScrollFinished();


        public virtual void Cancel()
        {
        }


        public void DisposeIfNotNull() => Cancel();

        protected void OnChangePosition(Vector2D position) => ChangePosition?.Invoke(position);

        protected void OnScrollFinished() => ScrollFinished?.Invoke();
    }


    /// <summary>Scrolls with the finger and keeps going after release, slowing down at the rate Damping (per second); past the edges it pulls back by Resistance.</summary>
    public class BounceableScrollBehavior : ScrollBehavior
    {
        private readonly IFramePulse _framePulse;
        private Size _scrollSize;
        private Size _contentSize;
        private Vector2D _position;
        private Vector2D _velocity;


        public BounceableScrollBehavior(IFramePulse framePulse)
        {
            _framePulse = framePulse;
        }


        public float Damping { get; set; } = 3f;

        public float Resistance { get; set; } = 0.5f;

        public float AccelEpsilon { get; set; } = 0.01f;

        public float Sensitivity { get; set; } = 1f;


        public override void SetParams(in Size scrollSize, in Size contentSize)
        {
            _scrollSize = scrollSize;
            _contentSize = contentSize;
        }


        public override void Down(Vector2D position)
        {
            Cancel();
            _position = position;
        }


        public override void Move(Vector2D position, float dx, float dy, float dt)
        {
            _position = Clamp(new Vector2D(position.X + dx * Sensitivity, position.Y + dy * Sensitivity));
            OnChangePosition(_position);
        }


        public override void Up(Vector2D position, float dx, float dy, float dt)
        {
            _position = position;
            _velocity = dt > 0 ? new Vector2D(dx / dt, dy / dt) * Sensitivity : Vector2D.Zero;
            _framePulse.FramePulsate -= OnFramePulsate;
            _framePulse.FramePulsate += OnFramePulsate;
        }


        public override void Cancel() => _framePulse.FramePulsate -= OnFramePulsate;


        /// <summary>One frame of the slow-down (time in milliseconds): the next position and velocity; true when the motion has finished.</summary>
        protected virtual bool Decelerate(float time, in Vector2D position, in Vector2D velocity, in Vector2D acceleration, out Vector2D newPosition, out Vector2D newVelocity)
        {
            newVelocity = velocity * MathF.Exp(-Damping * time / 1000f);
            newPosition = Clamp(position + velocity * time);
            return MathF.Abs(newVelocity.X) <= AccelEpsilon && MathF.Abs(newVelocity.Y) <= AccelEpsilon;
        }


        private void OnFramePulsate(float time)
        {
            bool finished = Decelerate(time, in _position, in _velocity, Vector2D.Zero, out Vector2D position, out Vector2D velocity);
            _position = position;
            _velocity = velocity;
            OnChangePosition(position);
            if (finished)
            {
                Cancel();
                OnScrollFinished();
            }
        }


        private Vector2D Clamp(Vector2D position)
        {
            float minX = MathF.Min(0, _scrollSize.Width - _contentSize.Width);
            float minY = MathF.Min(0, _scrollSize.Height - _contentSize.Height);
            return new Vector2D(MathF.Max(minX, MathF.Min(0, position.X)), MathF.Max(minY, MathF.Min(0, position.Y)));
        }
    }


    /// <summary>Moves the scroll position to a target.</summary>
    public abstract class ScrollToBehavior
    {
        public event Action<Vector2D> ChangePosition;

        public event Action ScrollFinished;


        public virtual void Begin(Vector2D position, Vector2D offset)
        {
            OnChangePosition(offset);
            OnScrollFinished();
        }


        public virtual void Cancel()
        {
        }


        protected void OnChangePosition(Vector2D position) => ChangePosition?.Invoke(position);

        protected void OnScrollFinished() => ScrollFinished?.Invoke();
    }


    /// <summary>Moves to the target over the action's duration, eased.</summary>
    public class InterpolateScrollToBehavior : ScrollToBehavior
    {
        private readonly IFramePulse _framePulse;


        public InterpolateScrollToBehavior(IFramePulse framePulse)
        {
            _framePulse = framePulse;
            Action = new InterpolateIntervalAction<Vector2D>
            {
                InterpolateFunction = Vector2D.LinearInterpolationDelegate,
                TimeFunction = Quad.EaseOutOnUnitIntervalDelegate,
                DurationInMilliseconds = 300
            };
            Action.ValueChange += OnChangePosition;
        }


        public InterpolateIntervalAction<Vector2D> Action { get; set; }


        public override void Begin(Vector2D position, Vector2D offset)
        {
            Cancel();
            Action.StartValue = position;
            Action.EndValue = offset;
            Action.Begin();
            _framePulse.FramePulsate += OnFramePulsate;
        }


        public override void Cancel() => _framePulse.FramePulsate -= OnFramePulsate;


        private void OnFramePulsate(float time)
        {
            if (Action.Step(time))
            {
                Cancel();
                OnScrollFinished();
            }
        }
    }


    /// <summary>Shows and hides scroll bars.</summary>
    public abstract class ScrollBarHideBehavior
    {
        public virtual void Show()
        {
        }


        public virtual void Hide()
        {
        }
    }


    /// <summary>Animates a table's content offset from the given offset over the duration; raises OffsetXChanged with each offset.</summary>
    public class AnimateOffsetChanged : ScrollBehavior
    {
        public AnimateOffsetChanged(Vector2D offset, float durationMs)
        {
            Offset = offset;
            DurationMs = durationMs;
        }


        public event Action<Vector2D> OffsetXChanged;


        public Vector2D Offset { get; }

        public float DurationMs { get; }

        public void RaiseOffsetXChanged(Vector2D offset) => OffsetXChanged?.Invoke(offset);
    }


    public enum SizeMode
    {
        Fixed,
        Original,
        MatchVisibleItems,
        Horizontal,
        Vertical,
        Restricted,
        ContentSize,
        DEFAULT,
        Strict
    }


    public enum ScrollBarStyle
    {
        Default,
        ScrollArea,
        Mono,
        Dynamic,
        Revealable,
        ShiftedMain,
        TopRight,
        Vertical,
        Macro,
        Table
    }


    public enum ComponentLifeMode
    {
        Default,
        None
    }
}
