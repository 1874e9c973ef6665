/*
 * A state entered on an ISlotEnterEvent and left on an ISlotBeginEvent. It does no work on either
 * transition and only returns an already completed task.
 */
using BB.Slots.Common.Flow.Modules.Common.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using Core.Utils;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.States
{
    internal class SlotEnterState : SlotState<ISlotEnterEvent, ISlotBeginEvent>
    {
        #region -- Implementation --

        protected override Task OnEnteredAsync(ISlotEnterEvent enterEvent)
        {
            return TaskUtils.CompletedTask;
        }

        protected override Task OnExitAsync(ISlotBeginEvent exitEvent)
        {
            return TaskUtils.CompletedTask;
        }

        #endregion
    }
}
