// Stand-in for the Monosyne game engine: input (touches, keys, gestures, the soft keyboard).
using System;
using Monosyne.Events;

namespace Monosyne.Input
{
    /// <summary>One touch: its id, where it is and when.</summary>
    public class Touch
    {
        public Touch(int id, Vector2D location, Vector2D previousLocation, TimeSpan time, int pointerType)
        {
            Id = id;
            Location = location;
            PreviousLocation = previousLocation;
            Time = time;
            PointerType = pointerType;
        }


        public int Id { get; }

        public Vector2D Location { get; }

        public Vector2D PreviousLocation { get; }

        public TimeSpan Time { get; }

        public int PointerType { get; }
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

        public void Move(Touch touch)
        {
        }

        public void Cancel() => _start = null;


        public void End(Touch touch)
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

            SwipeDirection direction = Math.Abs(delta.X) >= Math.Abs(delta.Y)
                ? (delta.X > 0 ? SwipeDirection.Right : SwipeDirection.Left)
                : (delta.Y > 0 ? SwipeDirection.Bottom : SwipeDirection.Top);
            Swipe?.Invoke(touch, direction);
        }
    }


    public class GesturesTranslator : AbstractTouchTranslator, IDisposable
    {
        public GesturesTranslator(object gesturesGroup, object coordinateSystem, Graphics.ViewPort viewPort)
        {
            GesturesGroup = gesturesGroup;
            CoordinateSystem = coordinateSystem;
            ViewPort = viewPort;
        }


        public object GesturesGroup { get; }

        public object CoordinateSystem { get; set; }

        public Graphics.ViewPort ViewPort { get; set; }

        public void Dispose()
        {
        }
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
        Tab,
        Return,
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
