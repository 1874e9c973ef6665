/*
 * Holds shared PvP state: an id, the event model and the lobby UI config; RecompleteEvent replaces
 * Event with that model's RecompleteModel.
 */
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Views;

namespace BB.Features.Pvp.Core
{
    internal class PvpDataContext : IPvpDataContext
    {
        public int Id { get; set; }
        public PvpEventModel Event { get; set; }
        public PvpLobbyUiConfig LobbyUiConfig { get; set; }

        public void RecompleteEvent()
        {
            Event = Event.RecompleteModel;
        }
    }
}
