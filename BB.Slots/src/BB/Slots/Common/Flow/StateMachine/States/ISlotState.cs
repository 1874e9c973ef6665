/*
 * A slot state that raises entered and exited events, reports IsActive, decides for each event
 * whether it accepts it, and takes a cancellation token.
 */
using System;
using System.Threading;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.StateMachine.States
{
    internal interface ISlotState
    {
        event Action StateEntered;
        event Action StateExited;
        
        bool IsActive { get; }
        bool AcceptsEvent(ISlotEvent slotEvent);
        void WithCancellationToken(CancellationToken token);
    }
}
