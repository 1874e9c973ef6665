/*
 * Ticket balance widget. It offers a click event, content and tickets placeholder nodes, a direct
 * balance setter, and show, hide and increase actions that are returned to the caller.
 */
using System;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Lobby.Views
{
    public interface IPvpBalanceComponent
    {
        event Action BalanceButtonClicked;

        ContainerNode Content { get; }
        AbstractNode TicketsPlaceholder { get; }

        void SetBalance(int balance);

        AbstractAction GetShowAction();
        AbstractAction GetHideAction();
        /// <summary>
        /// Takes the balance before the increase, the number of tickets added and a duration in
        /// milliseconds.
        /// </summary>
        AbstractAction GetIncreaseAction(int oldBalance, int addedTickets, int durationMs);
    }
}
