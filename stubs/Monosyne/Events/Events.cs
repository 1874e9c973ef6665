// Stand-in for the Monosyne game engine: the events sent through the scene tree.
using System;
using System.Collections.Generic;
using Monosyne.Input;

namespace Monosyne.Events
{
    /// <summary>Receives events.</summary>
    public interface IEventListener
    {
        /// <summary>
        /// Events hold a name with fields, a payload and an error code, plus flags for acceptance
        /// and capture that Accept, Ignore and Capture set, keeping the accepting or capturing
        /// object when one is given (Ignore clears only the flag). Nothing here routes an event:
        /// listeners and filters are an interface and an abstract class, so their behavior lies in
        /// the code that implements them. Pointer and touch events wrap a Touch, and FilterEvent
        /// runs its action only when the event is of the requested type. In this stub, WithNotNull
        /// ignores its key and value and returns the same event.
        /// </summary>
        void SendEvent(Event @event);
    }


    /// <summary>A named event; a listener that handles it accepts it, which stops it going further.</summary>
    public class Event
    {
        public Event() : this(null)
        {
        }


        public Event(string name, params KeyValuePair<string, object>[] fields)
        {
            Name = name;
            Fields = fields ?? new KeyValuePair<string, object>[0];
        }


        public string Name { get; }

        public KeyValuePair<string, object>[] Fields { get; }

        public string Type => GetType().Name;

        public object Data { get; set; }

        public int ErrorCode { get; set; }

        public bool IsAccepted { get; private set; }

        public bool IsCaptured { get; private set; }

        public object Acceptor { get; private set; }

        public object Captor { get; private set; }

        public void Accept() => IsAccepted = true;


        /// <summary>Accepts the event for the given listener, which stops it going further.</summary>
        public void Accept(object acceptor)
        {
            Acceptor = acceptor;
            IsAccepted = true;
        }


        public void Ignore() => IsAccepted = false;

        public void Capture() => IsCaptured = true;


        /// <summary>The listener takes the following events of this touch.</summary>
        public void Capture(object captor)
        {
            Captor = captor;
            IsCaptured = true;
        }

        public Event WithNotNull(string key, object value) => value == null ? this : this;

        public override string ToString() => Name ?? Type;
    }


    /// <summary>An event carrying a value; a string value is also the event's name.</summary>
    public class ParamEvent<T> : Event
    {
        public ParamEvent(T param) : base(param as string)
        {
            Param = param;
        }


        public ParamEvent(string name, T param) : base(name)
        {
            Param = param;
        }


        public T Param { get; set; }
    }


    /// <summary>A named signal from a sender, carrying a value.</summary>
    public class SignalEvent<T> : ParamEvent<T>
    {
        public SignalEvent(object sender, string name, T param) : base(name, param)
        {
            Sender = sender;
        }


        public object Sender { get; }
    }


    public abstract class AbstractPointerEvent : Event
    {
        protected AbstractPointerEvent(Touch touch)
        {
            Touch = touch;
        }


        public Touch Touch { get; }
    }


    public abstract class AbstractTouchEvent : AbstractPointerEvent
    {
        protected AbstractTouchEvent(Touch touch) : base(touch)
        {
        }

        /// <summary>Runs the action when this event is a <typeparamref name="TEvent"/>.</summary>
        public void FilterEvent<TEvent>(Action<TEvent> action) where TEvent : AbstractTouchEvent
        {
            if (this is TEvent e)
            {
                action(e);
            }
        }
    }


    public class TouchEvent : AbstractTouchEvent
    {
        public TouchEvent(Touch touch) : base(touch)
        {
        }
    }


    public class UpEvent : AbstractTouchEvent
    {
        public UpEvent(Touch touch) : base(touch)
        {
        }


        public Touch UpTouch => Touch;
    }


    public class MoveEvent : AbstractTouchEvent
    {
        public MoveEvent(Touch touch) : base(touch)
        {
        }


        public Touch MoveTouch => Touch;
    }


    public class CancelTouchEvent : AbstractTouchEvent
    {
        public CancelTouchEvent(Touch touch) : base(touch)
        {
        }
    }


    public class TapEvent : AbstractTouchEvent
    {
        public TapEvent(Touch touch) : base(touch)
        {
        }
    }


    public class LongTouchEvent : AbstractTouchEvent
    {
        public LongTouchEvent(Touch touch) : base(touch)
        {
        }
    }


    public class SwipeEvent : AbstractTouchEvent
    {
        public SwipeEvent(Touch touch, SwipeDirection direction) : base(touch)
        {
            Direction = direction;
        }


        public SwipeDirection Direction { get; }
    }


    public class PointerMoveEvent : AbstractPointerEvent
    {
        public PointerMoveEvent(Touch touch) : base(touch)
        {
        }
    }


    public class HoverEvent : AbstractPointerEvent
    {
        public HoverEvent(Touch touch, bool hover) : base(touch)
        {
            Hover = hover;
        }


        public bool Hover { get; }
    }


    public class WheelEvent : AbstractPointerEvent
    {
        public WheelEvent(Touch touch, float wheelDelta, Direction direction) : base(touch)
        {
            WheelDelta = wheelDelta;
            Direction = direction;
        }


        public float WheelDelta { get; }

        public Direction Direction { get; }
    }


    public class DragDropEvent : AbstractPointerEvent
    {
        public DragDropEvent(Touch touch, DragDropState state) : base(touch)
        {
            State = state;
        }


        public Touch CurrentTouch => Touch;

        public DragDropState State { get; }
    }


    public class PinchEvent : Event
    {
        public PinchEvent(float previousDistance, float currentDistance)
        {
            PreviousDistance = previousDistance;
            CurrentDistance = currentDistance;
        }


        public float PreviousDistance { get; }

        public float CurrentDistance { get; }
    }


    public class KeyEvent : Event
    {
        public KeyEvent(Keys keyCode, KeyState state, KeyModifier keyModifier = KeyModifier.None)
        {
            KeyCode = keyCode;
            State = state;
            KeyModifier = keyModifier;
        }


        public Keys KeyCode { get; }

        public KeyState State { get; }

        public KeyModifier KeyModifier { get; }
    }


    public enum KeyModifier
    {
        None,
        LeftShift
    }
}


namespace Monosyne.Events.Filters
{
    /// <summary>Looks at events before a node gets them; returning true stops the event.</summary>
    public abstract class AbstractEventFilter
    {
        public bool Active { get; set; } = true;

        public abstract bool FilterEvent(IEventListener listener, Event @event);
    }
}
