/*
 * Shows a progress bar over one bingo card's middle cell, fills it as daubs land on that card, and
 * announces once that it is complete. OnStart creates the bar view asynchronously. Only when that
 * succeeds does it build the action queue and subscribe to valid-daub and reward events, and
 * OnStop undoes the same steps under the same check. Each daub on this card takes the next
 * configured step value. Animations run one at a time through the shared queue. The bar completes
 * when daubs reach the bar size, when a reward summary lists the card, or on a power-up event, and
 * a flag guards against dispatching the completion event twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using Core;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    internal class LightningCardProgressBarController : ControllerBase
    {
        /// <summary>
        /// Index into the card's cell views of the cell that the bar is positioned over and that
        /// gets hidden.
        /// </summary>
        private const int MiddleCellIndex = 12;

        private readonly IErrorHandler _errorHandler;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ILightningViewsFactory _lightningViewsFactory;
        private readonly IBingoCard _bingoCard;
        /// <summary>
        /// Per-daub increments from config, consumed one per valid daub on this card; once it is
        /// empty, later daubs leave the bar unchanged.
        /// </summary>
        private readonly Queue<int> _daubValuesQueue;
        /// <summary>
        /// The bar counts as complete once _barTotalValue reaches or passes this value.
        /// </summary>
        private readonly int _barSize;
        private readonly IBingoSoundPlayer _soundPlayer;

        private ILightningCardProgressBarView? _barView;
        /// <summary>
        /// Exists only after the view was created and becomes null on stop, which is why the
        /// handlers dereference it with "!".
        /// </summary>
        private ActionsExecutionQueue? _actionsQueue;

        /// <summary>
        /// Running sum of dequeued steps; the power-up and reward paths set it straight to _barSize
        /// so that every later check sees the bar as complete.
        /// </summary>
        private int _barTotalValue;
        private bool _completedCardProgressBarEventDispatched;

        public LightningCardProgressBarController(
            IErrorHandler errorHandler,
            Parameters parameters,
            BingoEventAggregator bingoEventAggregator,
            ILightningViewsFactory lightningViewsFactory,
            IFeatureModsSoundPlayerProvider soundPlayerProvider)
        {
            _errorHandler = errorHandler;
            _bingoEventAggregator = bingoEventAggregator;
            _lightningViewsFactory = lightningViewsFactory;
            _bingoCard = parameters.BingoCard;
            _daubValuesQueue = parameters.ConfigModel.daubValues.ToQueue();
            _barSize = parameters.ConfigModel.progressBarSize;
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.Lightning);
        }

        public override bool HasFastInitialization => true;

        private bool IsBarViewCreated => _barView != null;

        private bool IsBarCompleted => _barTotalValue >= _barSize;

        /// <summary>
        /// True while a queued action is still running; callers read it before enqueueing to ask
        /// for a short animation.
        /// </summary>
        private bool IsProgressAnimationRunning => _actionsQueue!.IsActionExecuting;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // If creation was cancelled there is no view, so no queue or subscriptions exist and
            // OnStop's matching check skips the unsubscribe.
            await CreateBarViewAsync();

            if (IsBarViewCreated == false)
            {
                return;
            }

            _actionsQueue = new ActionsExecutionQueue(StopToken);

            _bingoEventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
            _bingoEventAggregator.Room.RewardReceived.Subscribe(OnRewardReceived);
        }

        protected override void OnStop()
        {
            if (IsBarViewCreated == false)
            {
                return;
            }

            _bingoEventAggregator.Room.RewardReceived.Unsubscribe(OnRewardReceived);
            _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _actionsQueue = null;

            // Only an incomplete bar is detached on stop; a completed bar stays on the card,
            // because its view was handed out in the completion event.
            if (IsBarCompleted == false && _barView!.HasParent())
            {
                _barView!.RemoveFromParent();
                _barView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is LightningPowerUpCardProgressBarEvent progressBarEvent)
            {
                OnPowerUpCardProgressBarEvent(progressBarEvent.BingoCardId);

                return true;
            }

            return base.HandleEvent(e);
        }

        private async void OnPowerUpCardProgressBarEvent(int bingoCardId)
        {
            // Ignores other cards, bars that are already full, a missing view, and the case where
            // completion was already announced.
            if (_bingoCard.Id != bingoCardId || IsBarCompleted || IsBarViewCreated == false || _completedCardProgressBarEventDispatched)
            {
                return;
            }

            // The total is set before queueing so that later daubs and reward events return early.
            // This path dispatches directly with isPowerUp true and plays no completion animation.
            _barTotalValue = _barSize;
            await _actionsQueue!.EnqueueAndExecuteAsync(() =>
            {
                _completedCardProgressBarEventDispatched = true;
                DispatchBubblingEvent(new LightningCompletedCardProgressBarEvent(_bingoCard, _barView!, false, true));

                return Task.CompletedTask;
            });
        }

        private async Task CreateBarViewAsync()
        {
            OperationResult<ILightningCardProgressBarView> result = await _lightningViewsFactory.CreateCardProgressBarViewAsync(_barSize, StopToken);

            if (result.IsCancelled)
            {
                return;
            }

            _barView = result.Result!;

            _bingoCard.View.OverNumPlaceholder.AddChild(_barView);
            // The position is set after AddChild because it is expressed in the placeholder's
            // local space.
            _barView.Content.TransformModel.Position = CalculateOverNumPlaceholderStartingPosition();
            // Hides the middle cell so the bar stands in its place.
            _bingoCard.View.CellsViews[MiddleCellIndex].QueueVisibility(false);
        }

        private async void OnValidDaub(ICardCell cardCell)
        {
            if (cardCell.CardId != _bingoCard.Id ||
                IsBarCompleted ||
                _daubValuesQueue.Any() == false)
            {
                return;
            }

            // Example: daubValues [2, 3, 5] and a bar size of 8. Daubs bring the total to 2, then
            // 5, then 10; the third reaches 8 and takes the completion branch instead of an
            // increase.
            int deltaValue = _daubValuesQueue.Dequeue();
            _barTotalValue += deltaValue;
            // Captured before enqueueing: if an earlier animation is still playing, this one is
            // shortened.
            bool isShortAnimation = IsProgressAnimationRunning;

            if (IsBarCompleted)
            {
                await _actionsQueue!.EnqueueAndExecuteAsync(() => CompleteBarProgressAsync(isShortAnimation, false));
            }
            else
            {
                await _actionsQueue!.EnqueueAndExecuteAsync(() =>
                {
                    // A zero step still runs the increase animation but plays no sound.
                    if (deltaValue > 0)
                    {
                        _soundPlayer.PlaySound("sound_fill");
                    }

                    return _barView!.IncreaseProgressAnimatedAsync(deltaValue, isShortAnimation, StopToken);
                });
            }
        }

        /// <summary>
        /// onEndRound is true only on the reward path; in that case the fill sound is skipped and
        /// the flag is carried in the event.
        /// </summary>
        private async Task CompleteBarProgressAsync(bool isShortAnimation, bool onEndRound)
        {
            if (!onEndRound)
            {
                _soundPlayer.PlaySound("sound_fill");
            }

            await _barView!.CompleteProgressAnimatedAsync(isShortAnimation, StopToken);

            // Checked after the await, because the controller may have died or another path may
            // have dispatched during the animation.
            if (IsControllerDead || _completedCardProgressBarEventDispatched)
            {
                return;
            }

            _completedCardProgressBarEventDispatched = true;
            DispatchBubblingEvent(new LightningCompletedCardProgressBarEvent(_bingoCard, _barView, onEndRound, false));
        }

        private async void OnRewardReceived(BBRewardSummaryDataModel model)
        {
            int[]? bingoCards = model.CityModules.lightning_bonus.cardsIdProgressBarCompleted;

            if (bingoCards == null)
            {
                // The Conditional attribute keeps this throwing call only in DEV_BUILD builds;
                // other builds just report error 35018 and return.
                ThrowMissingCardsIdModelOnRewardReceivedException();
                _errorHandler.Handle(new ReportableError(35018, "On rewards received null bingo cards model was received.", null));

                return;
            }

            if (bingoCards.Contains(_bingoCard.Id))
            {
                // Forces completion even if daubs had not filled the bar; the animation plays with
                // onEndRound true.
                _barTotalValue = _barSize;
                bool isShortAnimation = IsProgressAnimationRunning;
                await _actionsQueue!.EnqueueAndExecuteAsync(() => CompleteBarProgressAsync(isShortAnimation, true));
            }
        }

        [System.Diagnostics.Conditional("DEV_BUILD")]
        private static void ThrowMissingCardsIdModelOnRewardReceivedException() =>
            throw new InvalidOperationException("On rewards received null bingo cards model was received.");

        /// <summary>
        /// Converts the middle button's position to world space through its parent, then into the
        /// placeholder's local space, so the bar lands over the button whatever lies between them.
        /// </summary>
        private Monosyne.Vector2D CalculateOverNumPlaceholderStartingPosition()
        {
            AbstractButtonNode middleButtonView = _bingoCard.View.CellsViews[MiddleCellIndex].Button;
            Monosyne.Vector2D wolrdMiddleButtonPosition = middleButtonView.Parent!.CalculateLocalToWorld(middleButtonView.TransformModel.Position);

            return _bingoCard.View.OverNumPlaceholder.CalculateWorldToLocal(wolrdMiddleButtonPosition);
        }

        /// <summary>
        /// Inputs that are fixed for one controller: the card it watches and the config that
        /// supplies the step values and bar size.
        /// </summary>
        public class Parameters
        {
            public readonly IBingoCard BingoCard;
            public readonly LightningCardConfigModel ConfigModel;

            public Parameters(IBingoCard bingoCard, LightningCardConfigModel configModel)
            {
                BingoCard = bingoCard;
                ConfigModel = configModel;
            }
        }
    }
}
