/*
 * Plays the ticket-refund animation on the refund popup. It first creates a stars view and a
 * config-driven number of flying ticket views together, then attaches them under the popup's
 * reward placeholder. Next it borrows the lobby balance widget into the popup, flies the tickets
 * to it while counting the balance up, and returns the widget. Cancellation before the animation
 * disposes the new views; cancellation during it still puts the widget back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Lobby.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Pvp.Lobby.Animators
{
    internal class PvpRefundTicketsAnimator : IPvpRefundTicketsAnimator
    {
        private readonly IPvpDataContext _context;
        private readonly IPvpLobbyViewsFactory _lobbyViewsFactory;

        public PvpRefundTicketsAnimator(
            IPvpDataContext context,
            IPvpLobbyViewsFactory lobbyViewsFactory)
        {
            _context = context;
            _lobbyViewsFactory = lobbyViewsFactory;
        }

        public async Task AnimateAsync(IPvpLobbyView lobbyView, IPvpRefundPopupView refundPopup, int addedTickets, CancellationToken token)
        {
            // The stars view and every flying ticket view are requested together. The number of
            // tickets comes from LobbyUiConfig.FlyingTicketsCount, not from addedTickets, so the
            // visual count is fixed by config while the balance still rises by addedTickets.
            var transactionTasks = TransactionsFacade.CreateAllOrDisposeAsync(
                token,
                () => _lobbyViewsFactory.CreateTicketRefundStarsViewAsync(token),
                CreateFlyingTickets(_context.LobbyUiConfig.FlyingTicketsCount, token).WrapTasksWithFunc());

            OperationResult<(IPvpTicketRefundStarsView starsView, IPvpFlyingTicketView[] ticketViews)> operationResult =
                await transactionTasks;
            if (operationResult.IsCancelled)
            {
                return;
            }

            (IPvpTicketRefundStarsView starsView, IPvpFlyingTicketView[] ticketViews) = operationResult.Result;
            // The token can trip after creation has finished. The views are not attached to
            // anything yet, so they are disposed here.
            if (token.IsCancellationRequested)
            {
                starsView.Dispose();
                ticketViews.ForEach(x => { x.Dispose(); });
                return;
            }

            // Attaching tickets under RewardPlaceholder matches the start point of each ticket's
            // move in CreateCollectTicketsAction.
            ticketViews.ForEach(
                (ticket =>                 
                {
                    refundPopup.RewardPlaceholder.AddChild(ticket);
                }));
            refundPopup.RewardPlaceholder.AddChild(starsView);

            IFramePulse framePulse = refundPopup.FramePulse;
            IPvpBalanceComponent balanceComponent = lobbyView.BalanceComponent;
            
            // Holds the handle that undoes the balance widget's reparenting. It is set inside the
            // sequence and nulled after the restore step, so the Dispose after the await only acts
            // when that step never ran.
            IDisposable swapParentSavingPositionDisposable = null;
            // The widget is hidden, moved into BalanceWidgetPlaceholder while invisible, shown and
            // used as the ticket target. Then it is hidden, moved back and shown again, so the
            // jumps between parents happen while it is hidden.
            await ActionUtils.StartActionAsync(
                new Sequence(
                    balanceComponent.GetHideAction(),
                    new FuncAction(() =>
                    {
                        swapParentSavingPositionDisposable = balanceComponent.Content.SwapParentSavingPosition(refundPopup.BalanceWidgetPlaceholder);
                    }),
                    balanceComponent.GetShowAction(),
                    CreateCollectTicketsAction(ticketViews, starsView, balanceComponent, refundPopup, addedTickets),
                    balanceComponent.GetHideAction(),
                    new FuncAction(() =>
                    {
                        swapParentSavingPositionDisposable?.Dispose();
                        swapParentSavingPositionDisposable = null;
                    }),
                    balanceComponent.GetShowAction()
                    ),
                framePulse,
                token);
            // A cancel stops the sequence before its restore step, and StartActionAsync returns
            // without throwing, so the widget is put back here.
            swapParentSavingPositionDisposable?.Dispose();
        }

        private AbstractAction CreateCollectTicketsAction(IPvpFlyingTicketView[] ticketViews, IPvpTicketRefundStarsView starsView, IPvpBalanceComponent balanceComponent, IPvpRefundPopupView refundPopup, int addedTickets)
        {
            List<AbstractAction> tickets = new List<AbstractAction>();
            // First() throws on an empty array, so FlyingTicketsCount must be at least one. Every
            // ticket uses the first view's fly duration.
            var flyDurationMs = ticketViews.First().FlyDurationMs;

            // Each ticket starts DelayBetweenFlyingTicketsMs after the previous one, e.g. with a
            // 100 ms gap, tickets start at 0, 100 and 200 ms.
            var delayMs = 0;
            foreach (var view in ticketViews)
            {
                // Moves the ticket's content from the reward placeholder to the balance widget's
                // TicketsPlaceholder at constant speed, while its own fly action plays in
                // parallel.
                var moveAction =
                    new MoveFromToObjectAction(
                            view.Content,
                            refundPopup.RewardPlaceholder,
                            balanceComponent.TicketsPlaceholder)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                        .WithDuration(flyDurationMs);
                     
                tickets.Add(
                    new Sequence(
                        new EmptyIntervalAction(delayMs),
                        new Parallel(
                            moveAction,
                            view.GetFlyAction())));

                delayMs += _context.LobbyUiConfig.DelayBetweenFlyingTicketsMs;
            }
            
            // Stars, all tickets and the balance count-up run in parallel. The count-up waits one
            // fly duration, so it begins as the first ticket (delay 0) lands, e.g. a 500 ms fly
            // starts it at 500 ms.
            return new Parallel(
                starsView.GetShowAction(),
                new Parallel(tickets),
                new Sequence(
                    new EmptyIntervalAction(flyDurationMs),
                    balanceComponent.GetIncreaseAction(_context.Event.Balance, addedTickets, _context.LobbyUiConfig.BalanceIncrementDurationMs)));
        }

        private IEnumerable<Task<IOperationResult<IPvpFlyingTicketView>>> CreateFlyingTickets(int ticketsCount, CancellationToken token)
        {
            int flyingTicketsType = _context.LobbyUiConfig.FlyingTicketsType;
            var ticketTasks = new List<Task<IOperationResult<IPvpFlyingTicketView>>>();
            for (int i = 0; i < ticketsCount; i++)
            {
                // The subtraction loop is a modulo, so ticket types cycle through 0 to
                // FlyingTicketsType-1, e.g. with 3 types, tickets 0 to 4 get types 0, 1, 2, 0, 1.
                // It requires a positive FlyingTicketsType.
                int ticketType = i;
                while (ticketType >= flyingTicketsType)
                {
                    ticketType -= flyingTicketsType;
                }

                // Each factory call is made inside the loop, so all ticket views start loading
                // before the list is returned.
                ticketTasks.Add(_lobbyViewsFactory.CreateFlyingTicketViewAsync(ticketType, token));
            }

            return ticketTasks;
        }
    }
}
