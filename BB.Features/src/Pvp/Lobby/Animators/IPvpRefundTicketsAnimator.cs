/*
 * Animates refunded tickets between the lobby view and the refund popup, given the number of
 * tickets added, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Lobby.Views;

namespace BB.Features.Pvp.Lobby.Animators
{
    internal interface IPvpRefundTicketsAnimator
    {
        Task AnimateAsync(IPvpLobbyView lobbyView, IPvpRefundPopupView refundPopup, int addedTickets, CancellationToken token);
    }
}
