/*
 * Keeps one bingo card's barrel in step with the server. The first barrel config for the card sets
 * the list of barrels, and CreateNextBarrelAsync moves through that list, loading each barrel's
 * view and queueing its daub values. Each valid daub on the card takes the next value and animates
 * the current barrel, and completed-barrel messages finish that barrel. Both kinds of work run in
 * one ActionsExecutionQueue, so they play in arrival order. After completion the barrel view is
 * handed away in an event, and the card has no barrel until the callback in that event is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Communication.Services;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Pirate.FeatureBar
{
    /// <summary>
    /// Drives one card's barrel: the server's barrel configs give each barrel of the card its size
    /// and the values its daubs add; a barrel the server reports completed goes up to the feature
    /// bar (PirateBarrelReachedFeatureBarEvent), which creates the card's next barrel when it flies.
    /// </summary>
    internal class PirateBarrelCardProgressController : ControllerBase
    {
        /// <summary>
        /// Bundles the per-card inputs, so that each controller gets its own card and animation
        /// context.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard BingoCard;
            public readonly IPirateCardProgressAnimationContext AnimationContext;

            public Parameters(IBingoCard bingoCard, IPirateCardProgressAnimationContext animationContext)
            {
                BingoCard = bingoCard;
                AnimationContext = animationContext;
            }
        }

        private readonly IBingoCard _bingoCard;
        private readonly IPirateCardProgressAnimationContext _animationContext;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IPirateViewsFactory _viewsFactory;
        private readonly IPirateCommunicationService _communicationService;

        private PirateCardBarrelConfigModel[] _barrelConfigs = new PirateCardBarrelConfigModel[0];
        /// <summary>
        /// -1 means no barrel has been created yet. OnBarrelsConfigReceived acts only while the
        /// index is -1, so only the first config naming this card is ever applied.
        /// </summary>
        private int _barrelIndex = -1;
        /// <summary>
        /// Holds the values still owed to the current barrel, one per valid daub in order. It is
        /// empty once there is no barrel left.
        /// </summary>
        private Queue<int> _daubValues = new Queue<int>();
        /// <summary>
        /// This is null while a view is loading, after a completion hands the view away, and after
        /// the last barrel.
        /// </summary>
        private IPirateBarrelCardProgressView _barrelView;
        private ActionsExecutionQueue _actionsQueue;

        public PirateBarrelCardProgressController(Parameters parameters, BingoEventAggregator bingoEventAggregator,
            IPirateViewsFactory viewsFactory, IPirateCommunicationService communicationService)
        {
            _bingoCard = parameters.BingoCard;
            _animationContext = parameters.AnimationContext;
            _bingoEventAggregator = bingoEventAggregator;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // The queue is created before the subscriptions because SubscribeWithReplay can call
            // the handlers at once, and those handlers enqueue into this queue.
            _actionsQueue = new ActionsExecutionQueue(StopToken);
            _communicationService.PirateBarrelsConfigReceived.SubscribeWithReplay(OnBarrelsConfigReceived);
            _communicationService.PirateCompletedBarrelsReceived.Subscribe(OnCompletedBarrelsReceived);
            // Replay catches up with daubs made before the controller started.
            _bingoEventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _communicationService.PirateCompletedBarrelsReceived.Unsubscribe(OnCompletedBarrelsReceived);
            _communicationService.PirateBarrelsConfigReceived.Unsubscribe(OnBarrelsConfigReceived);
            // A barrel that flew to the bar was detached there; only the card's own barrel goes here.
            if (_barrelView != null && _barrelView.HasParent())
            {
                _barrelView.RemoveFromParent();
            }
            _barrelView = null;
        }

        protected override void OnDispose()
        {
        }

        private async void OnBarrelsConfigReceived(PirateBarrelsConfigsModel model)
        {
            // Only the first entry whose cardId matches this card is used. A message without
            // cardBarrels is ignored.
            var cardConfig = model.cardBarrels?.FirstOrDefault(c => c.cardId == _bingoCard.Id);
            if (cardConfig == null || _barrelIndex >= 0)
            {
                return;
            }

            // A null barrelConfigs keeps the empty array, so the next call finds no barrel to
            // create.
            _barrelConfigs = cardConfig.barrelConfigs ?? _barrelConfigs;
            await CreateNextBarrelAsync();
        }

        /// <summary>
        /// Takes the card's next barrel config and puts its view on the card; past the last config
        /// the card shows no barrel.
        /// </summary>
        private async Task CreateNextBarrelAsync()
        {
            // Worked example with two configs: the first two calls set the index to 0 and then 1
            // and build those barrels. A third call reaches 2, which is past the end, so the card
            // shows no barrel and later daubs are ignored.
            _barrelIndex++;
            _barrelView = null;
            if (_barrelIndex >= _barrelConfigs.Length)
            {
                _daubValues = new Queue<int>();
                return;
            }

            var config = _barrelConfigs[_barrelIndex];
            _daubValues = (config.daubValues ?? new int[0]).ToQueue();
            // The view is built for this barrel's size, and loading stops with the controller's
            // StopToken. On cancellation the card keeps no barrel view.
            OperationResult<IPirateBarrelCardProgressView> result = await _viewsFactory.CreateBarrelCardProgressViewAsync(config.size, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            if (IsControllerDead)
            {
                // The controller died while the view was loading, so the view never got a parent
                // and is disposed here rather than in OnStop.
                result.Result.Dispose();
                return;
            }

            _barrelView = result.Result;
            _bingoCard.View.OverNumPlaceholder.AddChild(_barrelView);
        }

        private async void OnValidDaub(ICardCell cardCell)
        {
            // Daubs on other cards are ignored, and so are daubs that arrive once the queue of
            // values is empty.
            if (cardCell.CardId != _bingoCard.Id || !_daubValues.Any())
            {
                return;
            }

            var deltaValue = _daubValues.Dequeue();
            // Captured so that the queued animation drives the barrel that was current at daub
            // time, even if _barrelView changes before the queue reaches this work.
            var barrelView = _barrelView;
            if (barrelView == null)
            {
                return;
            }

            await _actionsQueue.EnqueueAndExecuteAsync(() => barrelView.IncreaseProgressAnimatedAsync(deltaValue, StopToken));
        }

        private async void OnCompletedBarrelsReceived(PirateCompletedBarrelsModel model)
        {
            // Only this card's first entry is handled; a missing entry or a missing completed list
            // ends the handler here.
            var cardBarrels = model.cardBarrels?.FirstOrDefault(c => c.cardId == _bingoCard.Id);
            if (cardBarrels?.completedBarrels == null)
            {
                return;
            }

            // Each completed barrel is queued separately, so it waits for earlier daub animations
            // and for the previous completion.
            foreach (var barrelModel in cardBarrels.completedBarrels)
            {
                await _actionsQueue.EnqueueAndExecuteAsync(() => CompleteBarrelAsync(barrelModel, model));
            }
        }

        private async Task CompleteBarrelAsync(PirateCardCompletedBarrelModel barrelModel, PirateCompletedBarrelsModel barrelsModel)
        {
            // Read when the queued work runs, not when it was queued. If the bar has not yet
            // created the next barrel, this is null and the completion is skipped.
            var barrelView = _barrelView;
            if (barrelView == null || IsControllerDead)
            {
                return;
            }

            // Daubs counted by the power-up fill the barrel at once, after the cards' effect.
            if (barrelModel.daubsCountProcessedByPowerUp > 0)
            {
                await _animationContext.GetPopupCardsEffectAnimationAsync();
                barrelView.FillProgressWithPowerUp();
            }

            await barrelView.UpdateStateAsync(StopToken);
            // Checked again because the controller can stop while the state update plays.
            if (IsControllerDead)
            {
                return;
            }

            // The barrel now belongs to the bar's flight; the card's next barrel is created when
            // the bar asks for it.
            _barrelView = null;
            DispatchBubblingEvent(new PirateBarrelReachedFeatureBarEvent(barrelModel, barrelsModel, barrelView, _bingoCard, CreateNextBarrelAsync));
        }
    }
}
