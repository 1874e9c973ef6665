/*
 * Generic slot UI over a state type: show, hide, apply a TState, and read the current one back
 * through ActualState.
 */
namespace BB.Slots.Common.Ui
{
    public interface ISlotUi<TState>
    {
        TState ActualState { get; }

        void Show();
        void Hide();
        void UpdateUiState(TState state);
    }
}
