/*
 * Lets a scene node react to ControlEvents whose parameter names one of its control states.
 * FilterEvent hands such events to the subclass's HandleEvent, which reports a duration through
 * Accept to Accepted subscribers. FilterEvent returns false in every case.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using System;
    using Monosyne.Events;
    using Monosyne.Events.Filters;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    public abstract class AbstractEventExecutor : AbstractEventFilter
    {
        protected readonly ContainerNode                   Target;
        protected readonly IControlComponentHolder         Control;

        /// <summary>
        /// The empty delegate lets Accept invoke the event without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action<IControlComponentHolder, int>  Accepted = delegate { };
        
        protected AbstractEventExecutor(ContainerNode target) 
        {
            Target = target;
            // The cast through object compiles for any target, and it throws InvalidCastException
            // here if the node does not implement IControlComponentHolder.
            Control = (IControlComponentHolder)(object)target;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if(e is ControlEvent controlEvent && Control.HasState(controlEvent.Param))
            {
                HandleEvent(controlEvent);
            }

            return false;
        }

        protected void Accept(int duration)
        {
            Accepted(Control, duration);
        }

        protected abstract void HandleEvent(ControlEvent e);
    }
}
