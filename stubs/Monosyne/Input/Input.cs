// Stand-in for the Monosyne game engine: input (touches, keys, gestures, the soft keyboard).
using System;
using Monosyne.Events;

namespace Monosyne.Input
{
    public enum TouchDeviceType
    {
        Touch,
        Mouse,
        Pen
    }


    /// <summary>One touch: the device, whether it is the primary one, its id, where it is and when (milliseconds).</summary>
    public class Touch
    {
        public Touch(TouchDeviceType deviceType, bool isPrimary, int id, Vector2D location, long time)
        {
            DeviceType = deviceType;
            IsPrimary = isPrimary;
            Id = id;
            Location = location;
            Time = time;
        }


        public TouchDeviceType DeviceType { get; }

        public bool IsPrimary { get; }

        public int Id { get; }

        public int TouchId => Id;

        public Vector2D Location { get; }

        public long Time { get; }
    }


    public interface IKeyboard
    {
        event Action<KeyEvent> KeyUp;

        event Action<KeyEvent> KeyDown;
    }


    public interface ISoftInput
    {
        event Action<int> KeyboardHeightChanged;

        event Action InputClosed;

        bool IsOpened { get; }

        object Receiver { get; }

        void Hide();
    }


    public class SoftInputEvent : Event
    {
        public SoftInputEvent(SoftInputState state)
        {
            State = state;
        }


        public SoftInputState State { get; }
    }


    /// <summary>Turns raw pointer events into higher ones and raises them.</summary>
    public abstract class AbstractTouchTranslator
    {
        public event Action<Event> Translated;

        protected void RaiseTranslated(Event e) => Translated?.Invoke(e);
    }


    /// <summary>Recognises a swipe from a begin, moves and an end.</summary>
    public class SwipeGesture
    {
        private Touch _start;


        public SwipeGesture(float normalizedTargetSwipeSpeed)
        {
            NormalizedTargetSwipeSpeed = normalizedTargetSwipeSpeed;
        }


        public event Action<Touch, SwipeDirection> Swipe;


        public float NormalizedTargetSwipeSpeed { get; set; }

        public void Begin(Touch touch) => _start = touch;

        public void Move(Touch start, Touch current)
        {
        }

        public void Cancel(Touch touch) => _start = null;


        /// <summary>Ends the gesture: a move mostly along one axis is a swipe that way.</summary>
        public void End(Touch start, Touch touch)
        {
            if (_start == null)
            {
                return;
            }

            Vector2D delta = touch.Location - _start.Location;
            _start = null;
            if (delta == Vector2D.Zero)
            {
                return;
            }

            SwipeDirection direction = MathF.Abs(delta.X) >= MathF.Abs(delta.Y)
                ? (delta.X > 0 ? SwipeDirection.Right : SwipeDirection.Left)
                : (delta.Y > 0 ? SwipeDirection.Bottom : SwipeDirection.Top);
            Swipe?.Invoke(touch, direction);
        }
    }


    public class GesturesTranslator : AbstractTouchTranslator, IDisposable
    {
        public GesturesTranslator(object touchPanel, object coordinateSystem, Graphics.ViewPort viewPort)
        {
            TouchPanel = touchPanel;
            CoordinateSystem = coordinateSystem;
            ViewPort = viewPort;
        }


        public object TouchPanel { get; }

        public GesturesGroup GesturesGroup { get; } = new GesturesGroup();

        public object CoordinateSystem { get; set; }

        public Graphics.ViewPort ViewPort { get; set; }

        public void Dispose()
        {
        }
    }


    /// <summary>The gestures a translator can recognise; each is on while retained more often than released.</summary>
    public class GesturesGroup
    {
        public Gesture LongTap { get; } = new Gesture();

        public Gesture Swipe { get; } = new Gesture();

        public Gesture Tap { get; } = new Gesture();

        public Gesture Pinch { get; } = new Gesture();

        public Gesture DragDrop { get; } = new Gesture();
    }


    /// <summary>A reference-counted gesture switch.</summary>
    public class Gesture
    {
        public int RetainCount { get; private set; }

        public bool Enabled => RetainCount > 0;

        public void Retain() => RetainCount++;

        public void Release() => RetainCount = global::System.Math.Max(0, RetainCount - 1);

        public GestureListener Listener { get; } = new GestureListener();
    }


    public enum SwipeDirection
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Up,
        Down,
        Next,
        Previous,
        ToNext,
        ToPrevious
    }


    public enum Keys
    {
        Space,
        Escape,
        ENTER,
        Back,
        Up,
        Down,
        Tab,
        Return,
        BACK,
        DpadUp,
        DpadDown,
        Enter,
        KeyEnter
    }


    public enum KeyState
    {
        Up,
        Down,
        UP,
        Released,
        Pressed
    }


    public enum SoftInputState
    {
        Hidden,
        Accepted,
        HiddenBySystem,
        Confirmed,
        Canceled,
        End,
        Closed
    }


    public enum DragDropState
    {
        Start,
        Move
    }
}
