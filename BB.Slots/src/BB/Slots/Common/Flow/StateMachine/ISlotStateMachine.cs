/*
 * A slot states container that can be started and stopped and reports IsStarted. It accepts slot
 * events either synchronously or as an awaitable send.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.StateMachine
{
    internal interface ISlotStateMachine : ISlotStatesContainer
    {
        bool IsStarted { get; }
        void DoStart();
        void DoStop();
        void SendEvent(ISlotEvent slotEvent);
        Task SendEventAsync(ISlotEvent slotEvent);
    }
}
