/*
 * Holds PvP state as readable and writable id, event model and lobby UI config, plus a call to
 * recomplete the event.
 */
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Views;

namespace BB.Features.Pvp.Core
{
    internal interface IPvpDataContext
    {
        int Id { get; set; }
        PvpEventModel Event { get; set; }
        PvpLobbyUiConfig LobbyUiConfig { get; set; }

        void RecompleteEvent();
    }
}
