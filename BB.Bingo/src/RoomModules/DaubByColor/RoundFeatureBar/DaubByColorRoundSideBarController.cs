/*
 * Runs the daub-by-color creature side bar for one bingo room. On start it subscribes to room,
 * bingo-call and creature messages, and it stores the creature config for later. When the cards
 * load, it builds the side bar view and one card bar child controller per card. Creature progress
 * and state messages are handled through a single actions queue. That queue's token is linked to
 * the stop token, so progress animations, tooltips and tile effects run one after another. When
 * the round enters Sleep, the queue token is cancelled and effects are cleared. Stop unsubscribes,
 * hides the bar and disposes the token source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar
{
    internal class DaubByColorRoundSideBarController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IDaubByColorViewsFactory _daubByColorViewsFactory;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IDaubByColorCommunicationService _daubByColorCommunicationService;
        private readonly IDaubByColorAnimator _daubByColorAnimator;
        private readonly IErrorHandler _errorHandler;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly DaubByColorEventAggregator _daubByColorEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IDaubByColorInfoProvider _daubByColorInfoProvider;
        /// <summary>
        /// Built in OnStart with the token of _queueCancellationTokenSource, so queued work is tied
        /// both to the controller stopping and to the Sleep cancellation in OnRoundStateChanged.
        /// </summary>
        private ActionsExecutionQueue _actionsQueue;
        /// <summary>
        /// Replaced on each OnStart, and disposed and set to null in OnStop.
        /// </summary>
        private CancellationTokenSource _queueCancellationTokenSource;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose, so it lives for the whole
        /// controller and not for one start/stop cycle.
        /// </summary>
        private ObservablePriorityItem<WinDeclarePriority> _winDeclarePriorityItem;
        private IReadOnlyList<IBingoCard> _cards;
        private IReadOnlyList<DaubByColorCardBarController> _cardBarControllers;
        private IDaubByColorRoundSideBarView _roundSideBarView;
        private RankPanelItemModel _barItemModel;
        private DaubByColorCreatureConfigModel _creatureConfigModel;
        /// <summary>
        /// Filled by ShowTileEffectAsync and emptied by RemoveTileEffects. That happens before each
        /// queued progress or state action, on Sleep and on stop.
        /// </summary>
        private readonly List<IDaubByColorTileEffectAnimView> _tileEffectAnimations = new List<IDaubByColorTileEffectAnimView>();
        /// <summary>
        /// Cells of the latest creature state; HideChargeMeTooltip compares their card ids with the
        /// card of a bingo call.
        /// </summary>
        private readonly List<DaubByColorDaubedCellModel> _chargeHeroCells = new List<DaubByColorDaubedCellModel>();
        /// <summary>
        /// True while a progress animation that moves to a next creature is running;
        /// OnRoundStateChanged waits for the view's CreatureChanged before cleaning up in that
        /// case.
        /// </summary>
        private bool _isCreatureChanging;
        private IRankView _rankView;

        public DaubByColorRoundSideBarController(BingoEventAggregator bingoEventAggregator, 
            IDaubByColorViewsFactory daubByColorViewsFactory, ITopRankAddingItemStrategy topRankAddingItemStrategy, 
            IBingoRoomLayoutView bingoRoomLayoutView,
            IDaubByColorCommunicationService daubByColorCommunicationService, 
            IDaubByColorAnimator daubByColorAnimator, IErrorHandler errorHandler, ICreateControllerCommand createControllerCommand, DaubByColorEventAggregator daubByColorEventAggregator,
            IBingoRoomPriorityService bingoRoomPriorityService, IDaubByColorInfoProvider daubByColorInfoProvider)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _daubByColorViewsFactory = daubByColorViewsFactory;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _daubByColorCommunicationService = daubByColorCommunicationService;
            _daubByColorAnimator = daubByColorAnimator;
            _errorHandler = errorHandler;
            _createControllerCommand = createControllerCommand;
            _daubByColorEventAggregator = daubByColorEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _daubByColorInfoProvider = daubByColorInfoProvider;
        }

        public override bool HasFastInitialization => true;

        private bool IsSideBarCreated => _roundSideBarView != null;

        protected override void OnInitialize()
        {
            _winDeclarePriorityItem = _bingoRoomPriorityService.RegisterItemFor<WinDeclarePriority>("WinDeclare", WinDeclarePriority.DaubByColor, true);
            _rankView = _bingoRoomLayoutView.GetView<IRankView>();
        }

        protected override void OnStart()
        {
            // A linked source cancels when the controller stops, but can also be cancelled on its
            // own at Sleep without stopping the controller.
            _queueCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _actionsQueue = new ActionsExecutionQueue(_queueCancellationTokenSource.Token);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            _bingoEventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);
            _bingoEventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
            // OnBingoCardsLoaded needs the config stored by this handler; if it is still null when
            // cards load, error 35027 is reported and no bar is built.
            _daubByColorCommunicationService.CreatureConfigReceived.SubscribeWithReplay(OnCreatureConfigReceived);
            _daubByColorCommunicationService.CreatureProgressReceived += OnCreatureProgressReceived;
            _daubByColorCommunicationService.CreatureStateReceived += OnCreatureStateReceived;
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _bingoEventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);
            _bingoEventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _bingoEventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
            _daubByColorCommunicationService.CreatureConfigReceived.Unsubscribe(OnCreatureConfigReceived);
            _daubByColorCommunicationService.CreatureProgressReceived -= OnCreatureProgressReceived;
            _daubByColorCommunicationService.CreatureStateReceived -= OnCreatureStateReceived;
            // HideBar dereferences _roundSideBarView, so it runs only when a view exists.
            if (IsSideBarCreated)
            {
                HideBar();
            }
            RemoveTileEffects();
            // RemoveTileEffects runs before the source is disposed; the next OnStart creates a
            // fresh source and queue.
            _queueCancellationTokenSource.Dispose();
            _queueCancellationTokenSource = null;
            _daubByColorEventAggregator.EffectArrived.Clear();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_winDeclarePriorityItem);
        }

        private void OnCreatureConfigReceived(DaubByColorCreatureConfigModel configModel)
        {
            _creatureConfigModel = configModel;
        }

        /// <summary>
        /// Handles progress messages. When cells were daubed, it first awaits a helper that
        /// subscribes to DaubArrived for this creature id. Only then does it queue the effect
        /// removal and the progress animation, so the bar moves after the character's daub.
        /// </summary>
        private async void OnCreatureProgressReceived(DaubByColorCreatureProgressModel creatureProgressModel)
        {
            if (!creatureProgressModel.DaubedCells.IsNullOrEmpty())
            {
                // wait for character daub animation
                await DaubByColorUtils.RegisterEventHandlerCreatureAsync(a => _daubByColorEventAggregator.DaubArrived.Subscribe(a),
                    a => _daubByColorEventAggregator.DaubArrived.Unsubscribe(a), creatureProgressModel.CreatureId, 
                    _queueCancellationTokenSource.Token);
                // The controller may have stopped during the wait, leaving the token source null.
                if (IsControllerDead)
                {
                    return;
                }
            }

            await _actionsQueue.EnqueueAndExecuteAsync(() =>
            {
                RemoveTileEffects();
                return ShowIncreaseProgressAsync(creatureProgressModel);
            });
        }

        /// <summary>
        /// Handles state messages, and does nothing until the bar exists. The queue first shows the
        /// tooltip for StateId and stores the cells. The handler then waits for the view's
        /// TooltipSplashed, and after that queues tile effects for the same cells.
        /// </summary>
        private async void OnCreatureStateReceived(DaubByColorCreatureStateModel creatureStateModel)
        {
            if (!IsSideBarCreated)
            {
                return;
            }
            
            // subscribe early for possible bingo tooltip appearance
            var tooltipSplashedTask = TaskUtils.FromEventSafe(a => _roundSideBarView.TooltipSplashed += a,
                a => _roundSideBarView.TooltipSplashed -= a, _queueCancellationTokenSource.Token);
            
            await _actionsQueue.EnqueueAndExecuteAsync(() =>
            {
                RemoveTileEffects();
                _roundSideBarView.ActiveCreatureComponent.ShowChargeMeTooltip(creatureStateModel.StateId);
                // Replace rather than append, so HideChargeMeTooltip checks only the latest
                // state's cards.
                _chargeHeroCells.Clear();
                _chargeHeroCells.AddRange(creatureStateModel.Cells);
                return Task.CompletedTask;
            });
            if (IsControllerDead)
            {
                return;
            }
            
            // wait for last cell effect & some bingo effect time
            await tooltipSplashedTask;
            if (IsControllerDead)
            {
                return;
            }
            
            // need to check cells and creature, cause state could be changed during the waiting above
            if (!creatureStateModel.Cells.IsNullOrEmpty() && 
                _roundSideBarView.ActiveCreatureComponent.CreatureId == creatureStateModel.CreatureId)
            {
                // The token is read when the lambda runs on the queue, not when it is enqueued.
                await _actionsQueue.EnqueueAndExecuteAsync(() => 
                    ShowTileEffectAsync(creatureStateModel.CreatureTypeId, creatureStateModel.Cells, 
                        _queueCancellationTokenSource.Token));
            }
        }

        /// <summary>
        /// The bar is built before the card controllers, because each card bar controller receives
        /// the side bar view as a parameter.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            _cards = cards;
            if (_creatureConfigModel != null)
            {
                await ShowBarAsync();
                if (IsControllerDead)
                {
                    return;
                }
                
                await CreateAndAddCardsControllersAsync();
            }
            else
            {
                _errorHandler.Handle(new ReportableError(35027, "Side bar started creating before config received."));
            }
        }
        
        private async Task CreateAndAddCardsControllersAsync()
        {
            // One DaubByColorCardBarController per loaded card, each given its card and the shared
            // side bar view.
            var createBarTasks = _cards.Select(c => _createControllerCommand.CreateControllerAsync<DaubByColorCardBarController, DaubByColorCardBarController.Parameters>(
                new DaubByColorCardBarController.Parameters(c, _roundSideBarView), null, null, null, null, StopToken));
            // Controllers are kept only when the combined result IsCompleted; they are then added
            // as children, and HideBar removes them again.
            var createControllersResult = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, createBarTasks.WrapTasksWithFunc());
            if (createControllersResult.IsCompleted)
            {
                _cardBarControllers = createControllersResult.Result;
                _cardBarControllers.ForEach(AddController);
            }
        }

        /// <summary>
        /// Late, good and bad bingo calls all hide the tooltip in the same way.
        /// </summary>
        private void OnLateBingoCalled(BingoCallResultDataModel bingoCallResultDataModel)
        {
            HideChargeMeTooltip(bingoCallResultDataModel.cardId);
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel bingoCallResultDataModel)
        {
            HideChargeMeTooltip(bingoCallResultDataModel.cardId);
        }

        private void OnBadBingoCalled(BingoCallResultDataModel bingoCallResultDataModel)
        {
            HideChargeMeTooltip(bingoCallResultDataModel.cardId);
        }

        private void HideChargeMeTooltip(int cardId)
        {
            // All is true on an empty list, so with no stored cells any call hides the tooltip.
            // Otherwise every stored cell must be on the called card. For example, cells on cards
            // 3 and 3 hide for a call on 3, but cells on cards 3 and 5 hide for neither.
            if (IsSideBarCreated && _chargeHeroCells.All(x => x.CardId == cardId))
            {
                _roundSideBarView.ActiveCreatureComponent.HideChargeMeTooltip();
            }
        }
        
        /// <summary>
        /// If the controller died or creation was cancelled, any created view is disposed and
        /// _roundSideBarView stays null, so IsSideBarCreated stays false. Otherwise the view is set
        /// up with the stored config. It is placed under the rank placeholder or added as a top
        /// rank panel item, depending on IsAdditionalWidget. HideBar reads the same flag to undo
        /// the placement.
        /// </summary>
        private async Task ShowBarAsync()
        {
            var operation = await _daubByColorViewsFactory.CreateRoundSideBarViewAsync(StopToken);
            if (IsControllerDead || operation.IsCancelled)
            {
                operation.DisposeIfCompleted();
                return;
            }

            _roundSideBarView = operation.Result;
            _roundSideBarView.SetupSideBar(_creatureConfigModel);
            if (_daubByColorInfoProvider.InfoModel.Settings.IsAdditionalWidget)
            {
                _rankView.UnderRankPlaceholder.AddChild(_roundSideBarView);
            }
            else
            {
                _barItemModel = new RankPanelItemModel(_roundSideBarView, TopRankPanelPriority.RoomModuleItem);
                _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
            }
        }

        /// <summary>
        /// On Sleep, a running creature change is allowed to finish first. Then the tooltip is
        /// hidden, the queue token is cancelled and effects are removed. The source is replaced
        /// only by the next OnStart.
        /// </summary>
        private async void OnRoundStateChanged(BingoRoundState state)
        {
            if (state == BingoRoundState.Sleep && IsSideBarCreated)
            {
                if (_isCreatureChanging)
                {
                    await TaskUtils.FromEventSafe(a => _roundSideBarView.CreatureChanged += a, a => _roundSideBarView.CreatureChanged -= a, _queueCancellationTokenSource.Token);
                    if (IsControllerDead)
                    {
                        return;
                    }
                }
                _roundSideBarView.ActiveCreatureComponent.HideChargeMeTooltip();
                _queueCancellationTokenSource.Cancel();
                RemoveTileEffects();
            }
        }

        /// <summary>
        /// Removes the card bar controllers, then detaches the view using the same
        /// IsAdditionalWidget branch as ShowBarAsync. In the panel case it awaits
        /// ShowRankTopPlacesAsync before disposing the view. Because the method is async void,
        /// OnStop continues before that disposal.
        /// </summary>
        private async void HideBar()
        {
            if (_cardBarControllers != null)
            {
                _cardBarControllers.ForEach(c=> this.RemoveIfNotNull(c));
                _cardBarControllers = null;
            }

            if (_daubByColorInfoProvider.InfoModel.Settings.IsAdditionalWidget)
            {
                _rankView.UnderRankPlaceholder.RemoveChild(_roundSideBarView);
            }
            else
            {
                _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
                _barItemModel = null;
                await _rankView.ShowRankTopPlacesAsync();
            }
            _roundSideBarView.DisposeIfNotNull();
            _roundSideBarView = null;
        }

        /// <summary>
        /// A non-zero NextCreatureTypeId marks a change to another creature; the flag is cleared
        /// once the animator call returns.
        /// </summary>
        private async Task ShowIncreaseProgressAsync(DaubByColorCreatureProgressModel progressModel)
        {
            if (progressModel.NextCreatureTypeId != 0)
            {
                _isCreatureChanging = true;
            }
            await _daubByColorAnimator.ShowIncreaseProgressAsync(progressModel, _roundSideBarView, _queueCancellationTokenSource.Token);
            _isCreatureChanging = false;
        }

        /// <summary>
        /// Requests one effect view per cell, so 4 cells give 4 views. The views are recorded
        /// before the animation starts, so RemoveTileEffects can detach them even while they
        /// animate.
        /// </summary>
        private async Task ShowTileEffectAsync(int creatureTypeId, IReadOnlyList<DaubByColorDaubedCellModel> cells, CancellationToken token)
        {
            var operation = await _daubByColorViewsFactory.CreateTileEffectAnimViewsAsync(cells.Count, token);
            if (token.IsCancellationRequested || operation.IsCancelled)
            {
                operation.DisposeIfCompleted();
                return;
            }
            
            var views = operation.Result;
            _tileEffectAnimations.AddRange(views);

            await _daubByColorAnimator.ShowTileEffectAsync(cells, views, _cards, creatureTypeId, Canvas.GetFramePulse(), token);
        }

        private void RemoveTileEffects()
        {
            if (_tileEffectAnimations.Any())
            {
                _tileEffectAnimations.ForEach(v => v.RemoveFromParent());
                _tileEffectAnimations.Clear();
            }
        }
    }
}
