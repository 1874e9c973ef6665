/*
 * Sets up a lobby view from an event model, with a flag for the recomplete-event flow, and can be
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Views;

namespace BB.Features.Pvp.Lobby
{
    internal interface IPvpSetupLobbyViewCommand
    {
        Task ExecuteAsync(PvpEventModel model, IPvpLobbyView lobbyView, bool recompleteEventFlow, CancellationToken token);
    }
}
