/*
 * Symbol balance display: set it at once, or get an action that moves from the previous value to
 * the current one over durationMs.
 */
using Monosyne.Actions;

namespace BB.Features.PickCrab.Lobby.Resources.Components
{
    internal interface IPickCrabLobbyBalanceComponent
    {
        void SetBalance(int value);

        AbstractAction GetUpdateBalanceAction(int prevValue, int currentValue, int durationMs);
    }
}
