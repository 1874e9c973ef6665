/*
 * Defines the events for a completed card bar and the controller that plays one card's
 * daub-and-fill actions. The controller subscribes to received steps with replay once its queue
 * exists. For each action in each step, it takes the action data listed for its own card and
 * enqueues one animation per item on a queue tied to its stop token. Each queued call finds the
 * bar by the data's id in this card's bar model and runs the progress or daub animation through
 * the animator. A good bingo on this card sets a flag that is passed to every animation enqueued
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DaubAndFill.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.Common;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Features.Communication;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
    /// <summary>
    /// Carries which bar finished: its view, its card and the bar's id. CardBarId stays writable,
    /// while the other two fields are readonly.
    /// </summary>
    internal class DaubAndFillCardBarCompletedEvent : IEvent
    {
        public readonly IBingoCard BingoCard;
        public readonly IDaubAndFillCardBarView CardBarView;
        public int CardBarId;

        public DaubAndFillCardBarCompletedEvent(
            IDaubAndFillCardBarView cardBarView,
            IBingoCard bingoCard, int cardBarId)
        {
            CardBarView = cardBarView;
            BingoCard = bingoCard;
            CardBarId = cardBarId;
        }
    }
    /// <summary>
    /// Wraps an existing completed event unchanged, giving it a separate event type.
    /// </summary>
    internal class DaubAndFillCardBarCompletedForSideBarEvent : IEvent
    {
        public readonly DaubAndFillCardBarCompletedEvent CardBarEvent;

        public DaubAndFillCardBarCompletedForSideBarEvent(
            DaubAndFillCardBarCompletedEvent cardBarEvent)
        {
            CardBarEvent = cardBarEvent;
        }
    }

    /// <summary>
    /// Runs the bars of one card: plays, in order, the server's progress and daub actions for this
    /// card on the bar of the action's cell, and passes a completed bar up to the round bars
    /// controller (DaubAndFillCardBarCompletedEvent). After a good bingo on the card the actions play
    /// in their fast form.
    /// </summary>
    internal class DaubAndFillCardBarController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IDaubAndFillAnimator _animator;
        private readonly IDaubAndFillCommunicationService _communicationService;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;
        private readonly Parameters _parameters;
        /// <summary>
        /// Created in OnStart with the stop token and dropped in OnStop.
        /// </summary>
        private ActionsExecutionQueue _actionsQueue;
        /// <summary>
        /// Set once a good bingo arrives for this card and never reset in this class; each later
        /// animation call receives it.
        /// </summary>
        private bool _isBingo;

        public DaubAndFillCardBarController(Parameters parameters,
            IBingoRoomLayoutView layoutView,
            IDaubAndFillAnimator animator,
            IDaubAndFillCommunicationService communicationService,
            BingoEventAggregator bingoEventAggregator,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _parameters = parameters;
            _layoutView = layoutView;
            _animator = animator;
            _communicationService = communicationService;
            _bingoEventAggregator = bingoEventAggregator;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// First throws if no card in Cards has CardId, so the list must contain this card.
        /// </summary>
        private IBingoCard Card => _parameters.Cards.First(c => c.Id == _parameters.CardId);

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _actionsQueue = new ActionsExecutionQueue(StopToken);
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            // Subscribed after the queue is created because the handler enqueues onto it.
            _communicationService.DaubAndFillStepsReceived.SubscribeWithReplay(OnStepsReceived);
        }

        protected override void OnStop()
        {
            _communicationService.DaubAndFillStepsReceived.Unsubscribe(OnStepsReceived);
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _actionsQueue = null;
        }

        protected override void OnDispose()
        {
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // Only a bingo on this card counts; results for other cards are ignored.
            if (model.cardId == _parameters.CardId)
            {
                _isBingo = true;
            }
        }

        private void OnStepsReceived(DaubAndFillStepsModel model)
        {
            var queue = _actionsQueue;
            // Actions from all steps are flattened in order. For example, for card 5, two steps
            // each holding a Daub action that lists cards 3 and 5 with one data item each enqueue
            // two calls, both for card 5's data.
            foreach (var action in model.steps.SelectMany(s => s.actions))
            {
                foreach (var actionData in action.cards.Where(c => c.id == _parameters.CardId).SelectMany(c => c.actionsData))
                {
                    // The task isn't awaited here; the queue decides when each call runs.
                    queue.EnqueueAndExecuteAsync(() => ShowActionAsync(action.id, actionData)).AvoidUnobserved();
                }
            }
        }

        private Task ShowActionAsync(DaubAndFillActionType type, DaubAndFillActionDataModel actionData)
        {
            // The bars of this card stand by the index of the cell they cover, which is the action's id.
            var barModel = _parameters.CardBarModels.FirstOrDefault(m => m.CardId == _parameters.CardId);
            // A dead controller, a missing bar model for this card or an unknown bar id yields a
            // completed task, so the queue simply moves on.
            if (IsControllerDead || barModel == null || !barModel.BarViews.TryGetValue(actionData.id, out var barView))
            {
                return Task.CompletedTask;
            }

            switch (type)
            {
                case DaubAndFillActionType.Progress:
                    // The progress animation gets the card object, while the daub animation gets
                    // the card id, the full card list and the player's dauber color.
                    return _animator.ShowCardBarProgressActionAsync(barView, _layoutView.OverRoomPlaceholder, Card, actionData, _isBingo, StopToken);
                case DaubAndFillActionType.Daub:
                    // DispatchBubblingEvent is handed to the daub animation so it can send events
                    // up through the controller tree.
                    return _animator.ShowCardBarDaubActionAsync(barView, _layoutView.OverRoomPlaceholder, _parameters.CardId, _parameters.Cards,
                        actionData, DispatchBubblingEvent, _colorConverter.ToColor(_gameSession.UserInventory.DauberColor), _isBingo, StopToken);
                // Any other action type shows nothing.
                default:
                    return Task.CompletedTask;
            }
        }

        public class Parameters
        {
            public readonly int CardId;
            public readonly IReadOnlyList<IBingoCard> Cards;

            /// <summary>
            /// The bars of every card, filled while the round bars controller builds them.
            /// </summary>
            public readonly IReadOnlyList<DaubAndFillCardBarModel> CardBarModels;

            public Parameters(int cardId, IReadOnlyList<IBingoCard> cards, IReadOnlyList<DaubAndFillCardBarModel> cardBarModels)
            {
                CardId = cardId;
                Cards = cards;
                CardBarModels = cardBarModels;
            }
        }
    }
}
