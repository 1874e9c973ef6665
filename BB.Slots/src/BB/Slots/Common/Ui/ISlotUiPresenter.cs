/*
 * Disposable presenter that takes TState updates and has an Adjust call with no arguments.
 */
using System;

namespace BB.Slots.Common.Ui
{
    public interface ISlotUiPresenter<TState> : IDisposable
    {
        void UpdateState(TState state);
        void Adjust();
    }
}
