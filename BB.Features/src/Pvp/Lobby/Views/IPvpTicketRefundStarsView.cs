/*
 * Refund stars view that supplies the action used to show it.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpTicketRefundStarsView : IContentView, IDisposableOwner
    {
        AbstractAction GetShowAction();
    }
}
