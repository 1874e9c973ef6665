/*
 * Shows the round's players and winners in two views inside one layout container. One is a compact
 * board with a fixed number of player slots and a strip of animated winners; the other is an
 * expandable table backed by PlayersTableModel. OnStart prepares the view pool and table cache,
 * creates the board and then the table, and subscribes to room and service events only when both
 * exist. Events update the table model first; the board's player row is rebuilt from the model's
 * first players through one serial queue, and winners are animated one at a time through a second
 * queue. _tablePlayers caches player models by id, and _winnerIds lists winners taken out of the
 * players list so they can be restored when winners are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Table;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.Bingo.RoomModules.RoundPlayers.Players.Winners;
using BB.Controllers;
using BB.Device;
using BB.Features;
using BB.Features.BingoGame;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.Features.Events;
using BB.UnitOfWork;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;

namespace BB.Bingo.RoomModules.RoundPlayers.Players
{
    internal class RoundPlayersController : ControllerBase
    {
        /// <summary>
        /// The pool is sized to board capacity plus this count. ExecuteBoardWinnerAnimationAsync
        /// takes a new view before it returns the displaced one, so at that moment one view beyond
        /// those already on the board is out of the pool.
        /// </summary>
        private const int ViewsCountToReuseInPool = 1;

        private readonly IRoundPlayersViewsFactory _roundPlayersViewsFactory;
        private readonly IRoundPlayersInfoProvider _roundPlayersInfoProvider;
        private readonly IRoundPlayersDataConverter _roundPlayersDataConverter;
        private readonly IPlayersTableViewProvider _playersTableViewProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IWinnersSortingStrategy _winnersSortingStrategy;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IPlayerViewsPool _boardPlayersViewPool;
        private readonly IBingoSession _bingoSession;
        private readonly ContainerNode _viewsPlaceholder;
        private readonly bool _hideTopPanelWhenTableIsShown;

        /// <summary>
        /// Stays null until OnStart creates it; IsBoardActive and IsTableActive test these fields,
        /// and most handlers use them without checks.
        /// </summary>
        private IRoundPlayersBoardView _boardView;
        private IRoundPlayersTableView _tableView;
        private PlayersTableModel _tableModel;
        /// <summary>
        /// Player models by user id, filled by GetPlayerModel and removed only in
        /// RemovePlayerFromTable; GetWinnerModel and PutBackRemovedPlayersToTable read from it.
        /// </summary>
        private readonly IDictionary<int, PlayerModel> _tablePlayers = new Dictionary<int, PlayerModel>();
        /// <summary>
        /// Ids of players removed from the players list because they won;
        /// PutBackRemovedPlayersToTable restores them and empties the list.
        /// </summary>
        private readonly IList<int> _winnerIds = new List<int>();
        /// <summary>
        /// The container's draw order at construction, restored when the table is closed.
        /// </summary>
        private readonly int _initialTableDrawOrder;
        private readonly int _boardCapacity;
        private readonly bool _isMobileLayout;
        /// <summary>
        /// Set when the current user joins a round; while it is true, a switch to Running does not
        /// clear winners.
        /// </summary>
        private bool _currentPlayerJoinedRound;
        /// <summary>
        /// Number of player item views last placed on the board; BoardIsFull compares it with
        /// capacity, and ForceUpdateBoard resets it to zero so a rebuild is not skipped.
        /// </summary>
        private int _boardPlayersCount;

        private ActionsExecutionQueue _addWinnersExecutionQueue;
        private ActionsExecutionQueue _addPlayersExecutionQueue;

        /// <summary>
        /// Linked to StopToken. Cancelling it stops winner animations without stopping the
        /// controller, and OnJoinedToRound replaces it.
        /// </summary>
        private CancellationTokenSource _addWinnerCancellationTokenSource;

        public RoundPlayersController(IRoundPlayersViewsFactory roundPlayersViewsFactory,
            IRoundPlayersInfoProvider roundPlayersInfoProvider,
            IRoundPlayersDataConverter roundPlayersDataConverter,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IPlayersTableViewProvider playersTableViewProvider,
            BingoEventAggregator bingoEventAggregator,
            IWinnersSortingStrategy winnersSortingStrategy,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            Func<int, Func<CancellationToken, Task<OperationResult<IPlayerView>>>, IPlayerViewsPool> boardWinnersPoolFactory,
            IBingoSession bingoSession,
            IDeviceInfo deviceInfo)
        {
            _roundPlayersViewsFactory = roundPlayersViewsFactory;
            _roundPlayersInfoProvider = roundPlayersInfoProvider;
            _roundPlayersDataConverter = roundPlayersDataConverter;
            _playersTableViewProvider = playersTableViewProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _winnersSortingStrategy = winnersSortingStrategy;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _bingoSession = bingoSession;
            _isMobileLayout = deviceInfo.IsMobileLayout();

            // The mobile layout hosts both views in the left screen node, the others in the right
            // one.
            var node = _isMobileLayout ? "left_screen" : "right_screen";
            _viewsPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>(node);

            // Only on mobile does opening the table hide the menu button and top panel.
            _hideTopPanelWhenTableIsShown = _isMobileLayout;
            _initialTableDrawOrder = _viewsPlaceholder.DrawOrder;
            _boardCapacity = roundPlayersInfoProvider.Config.BoardCapacity;
            _boardPlayersViewPool = boardWinnersPoolFactory.Invoke(_boardCapacity + ViewsCountToReuseInPool,
                _roundPlayersViewsFactory.CreateBoardWinnerViewAsync);
        }

        public override bool HasFastInitialization => true;

        private bool IsBoardActive => _boardView != null;

        private bool IsTableActive => _tableView != null && _tableModel != null;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The pool and the table cache are initialised concurrently, and both must finish
            // before any view is created.
            var poolingTask = _boardPlayersViewPool.InitPoolAsync(StopToken);
            var cachingTask = _playersTableViewProvider.InitCacheAsync(StopToken);
            await Task.WhenAll(poolingTask, cachingTask);
            if (IsControllerDead)
            {
                return;
            }

            // If the board is not created (cancelled or controller dead), setup stops here with no
            // subscriptions, and OnStop then skips unsubscribing.
            await AddPlayersBoardAsync();
            if (!IsBoardActive || IsControllerDead)
            {
                return;
            }

            await AddPlayersTableAsync();
            if (!IsTableActive || IsControllerDead)
            {
                return;
            }

            // Handlers are attached only after both views and the table model exist, because they
            // dereference them without null checks.
            _boardView.ExpandButtonClicked += OnExpandButtonClicked;
            _tableView.CloseButtonClicked += OnCloseButtonClicked;
            // Serialises UpdateBoardAsync calls so board rebuilds never interleave.
            _addPlayersExecutionQueue = new ActionsExecutionQueue(StopToken);

            SetupWinnersAnimationQueue();

            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Service.UserJoinedRound.Subscribe(OnJoinedToRound);
            _bingoEventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdate);
            _bingoEventAggregator.Service.UserWon.Subscribe(OnPlayerWon);
            _bingoEventAggregator.Service.UserQuit.Subscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserLeftRoom.Subscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserJoinRoom.Subscribe(AddPlayer);
        }

        protected override void OnStop()
        {
            // Same condition under which OnStart subscribed, so nothing is unsubscribed that was
            // never subscribed.
            if (IsBoardActive && IsTableActive)
            {
                _addWinnerCancellationTokenSource.DisposeIfNotNull();
                _addWinnerCancellationTokenSource = null;
                _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
                _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
                _bingoEventAggregator.Service.UserJoinedRound.Unsubscribe(OnJoinedToRound);
                _bingoEventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdate);
                _bingoEventAggregator.Service.UserWon.Unsubscribe(OnPlayerWon);
                _bingoEventAggregator.Service.UserQuit.Unsubscribe(RemovePlayer);
                _bingoEventAggregator.Service.UserLeftRoom.Unsubscribe(RemovePlayer);
                _bingoEventAggregator.Service.UserJoinRoom.Unsubscribe(AddPlayer);
                _boardView.ExpandButtonClicked -= OnExpandButtonClicked;
                _viewsPlaceholder.RemoveChild(_boardView, ComponentRemoveMode.DisposeOnlyRelations);
                _tableView.CloseButtonClicked -= OnCloseButtonClicked;
                _viewsPlaceholder.RemoveChild(_tableView, ComponentRemoveMode.DisposeOnlyRelations);
            }
        }

        /// <summary>
        /// The pool is released on dispose, not on stop.
        /// </summary>
        protected override void OnDispose() => _boardPlayersViewPool.Dispose();

        private async Task AddPlayersBoardAsync()
        {
            var operationResult = await _roundPlayersViewsFactory.CreatePlayersBoardViewAsync(StopToken);
            // On cancellation or controller death a completed view is disposed instead of being
            // attached.
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            _boardView = operationResult.Result;
            _viewsPlaceholder.AddChild(_boardView);
        }

        private async Task AddPlayersTableAsync()
        {
            var operationResult = await _roundPlayersViewsFactory.CreatePlayersTableViewAsync(StopToken);
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            _tableView = operationResult.Result;
            _viewsPlaceholder.AddChild(_tableView);
            AddTableModel();
        }

        private void AddTableModel()
        {
            _tableModel = new PlayersTableModel(_winnersSortingStrategy, _roundPlayersInfoProvider);
            // Each table row is built by PlayerItemBinding with a new PlayerScrollItemView created
            // from the table content's game.
            var playerItemBinding = new PlayerItemBinding(() => new PlayerScrollItemView(_tableView.Content.Game), _playersTableViewProvider);
            _tableView.TableComponent.CreateTable(playerItemBinding, _tableModel);
        }

        private void OnExpandButtonClicked()
        {
            // Expanding does nothing while the model has neither players nor winners.
            if (_tableModel.Players.Count == 0 && _tableModel.Winners.Count == 0)
            {
                return;
            }

            HideTopPanelIfNeeded();
            // Raises the whole container to the configured table draw order while the table is
            // shown; OnCloseButtonClicked restores the initial value.
            _viewsPlaceholder.DrawOrder = _roundPlayersInfoProvider.Config.TableDrawOrder;
            _tableView.TableComponent.ShowFirstPage();
            _boardView.Hide();
            _tableView.Show();
        }

        private void OnCloseButtonClicked()
        {
            ShowTopPanelIfNeeded();
            _viewsPlaceholder.DrawOrder = _initialTableDrawOrder;
            _tableView.Hide();
            _boardView.Show();
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // A round that starts running without the current user clears the previous winners; a
            // finished round always clears them.
            if (!_currentPlayerJoinedRound && state == BingoRoundState.Running)
            {
                _currentPlayerJoinedRound = false;
                ClearWinners();
            }

            if (state == BingoRoundState.Finished)
            {
                ClearWinners();
            }
        }

        private void OnRoundSummaryCompleted()
        {
            _currentPlayerJoinedRound = false;
            ClearWinners();
        }

        /// <summary>
        /// Only the current user's join is handled.
        /// </summary>
        private void OnJoinedToRound(BingoQueuedUserDataModel dataModel)
        {
            if (!IsCurrentPlayer(dataModel))
            {
                return;
            }

            _currentPlayerJoinedRound = true;
            // Stops winner animations in progress and queued under the old token, then
            // SetupWinnersAnimationQueue creates a fresh source and queue for later animations.
            _addWinnerCancellationTokenSource.Cancel();
            _addWinnerCancellationTokenSource.Dispose();
            SetupWinnersAnimationQueue();
            var winnerViews = _boardView.GetWinnerViews();
            _boardPlayersViewPool.ReturnToPool(winnerViews);
            _boardView.ClearWinners();
            
            // All board winner views go back to the pool and are rebuilt from the table model's
            // winners. Example: FirstPlaceAfterCardPurchase 4, capacity 3, 8 winners: the first 3
            // are skipped, and the last 3 of the remaining 5 (original indexes 5 to 7) are
            // animated in.
            var winnersCountToSkipForBoard = GetWinnersCountToSkipForBoard();
            var playersToShow = _tableModel.Winners.Skip(winnersCountToSkipForBoard).ToArray();
            var lastPlayersToShowOnBoard = GetLastPlayersToShowOnBoard(playersToShow);
            AddWinnersToBoard(lastPlayersToShowOnBoard);

            // The table then drops its leading winners, counted by the layout-specific first
            // place.
            var winnersCountToSkipForTable = GetWinnersCountToSkipForTable();
            _tableModel.RemoveFirstWinners(winnersCountToSkipForTable);
        }

        private void OnRoomUpdate(BingoRoomUpdateDataModel model)
        {
            // Each user goes into the table model through GetPlayerModel, which caches it, and
            // then a board rebuild is queued; the returned task is discarded.
            if (!model.USERS_DATA.IsNullOrEmpty())
            {
                _tableModel.AddPlayers(model.USERS_DATA.Select(GetPlayerModel).ToArray());
                _ = _addPlayersExecutionQueue.EnqueueAndExecuteAsync(UpdateBoardAsync);
            }

            if (!model.GAME_WINNER_LIST.IsNullOrEmpty())
            {
                AddWinners(model.GAME_WINNER_LIST);
            }
        }

        private void OnPlayerWon(BingoUserDataModel model)
        {
            var playerModel = ToPlayerModel(model);
            // The winner leaves the players list and its id is recorded, so it is not shown as
            // both player and winner.
            RemovePlayerFromTableToPreventDuplication(playerModel.Id);

            // Ranks below the current start place are left out of the table; the sound plays only
            // for winners added to it.
            if (playerModel.Rank >= GetStartWinnerPlaceForTable())
            {
                _bingoRoomSoundsPlayer.PlaySound("mc_sfxFirstPlace", false, true);
                AddWinnerToTable(playerModel);
            }

            if (playerModel.Rank >= GetStartWinnerPlaceForBoard())
            {
                _ = AddWinnerToBoardAsync(playerModel);
            }

            // The board is rebuilt for ranks before its last winner place. Example: start place 4
            // and capacity 3 give 6, so ranks 1 to 5 force a rebuild; with start place 1, ranks 1
            // and 2 do.
            var placesOccupiedOnBoard = GetStartWinnerPlaceForBoard() + _boardCapacity - 1;
            if (playerModel.Rank < placesOccupiedOnBoard)
            {
                ForceUpdateBoard();
            }
        }

        private void AddPlayer(BingoUserDataModel model)
        {
            AddPlayerToTable(model);
            _ = _addPlayersExecutionQueue.EnqueueAndExecuteAsync(UpdateBoardAsync);
        }

        private void RemovePlayer(BingoUserDataModel model)
        {
            RemovePlayerFromTable(model);
            _ = _addPlayersExecutionQueue.EnqueueAndExecuteAsync(UpdateBoardAsync);
        }

        /// <summary>
        /// Example: table start 3, board start 4, capacity 2, winners ranked 1 to 6: the table gets
        /// ranks 3 to 6; the board gets ranks 4 to 6 trimmed to the last two in list order.
        /// </summary>
        private void AddWinners(BingoWinnerUserDataModel[] winnerModels)
        {
            var tableMinimumPlace = GetStartWinnerPlaceForTable();
            var tableWinners = winnerModels.Where(w => w.user_data_rank >= tableMinimumPlace).Select(GetWinnerModel).ToArray();
            _tableModel.AddWinners(tableWinners);

            var boardMinimumPlace = GetStartWinnerPlaceForBoard();
            var boardWinners = winnerModels.Where(w => w.user_data_rank >= boardMinimumPlace).Select(GetWinnerModel).ToArray();
            AddWinnersToBoard(GetLastPlayersToShowOnBoard(boardWinners));
        }

        /// <summary>
        /// Adds winners one after another, awaiting each queued animation, and stops once the
        /// controller is dead.
        /// </summary>
        private async void AddWinnersToBoard(IEnumerable<PlayerModel> models)
        {
            foreach (var model in models)
            {
                await AddWinnerInternalAsync(model);
                if (IsControllerDead)
                {
                    return;
                }
            }
        }

        private void RemovePlayerFromTableToPreventDuplication(int playerId)
        {
            _tableModel.RemovePlayer(playerId);
            _winnerIds.Add(playerId);
        }

        /// <summary>
        /// Restores only players still cached, so winners who left the room are not re-added.
        /// </summary>
        private void PutBackRemovedPlayersToTable()
        {
            foreach (var id in _winnerIds)
            {
                if (_tablePlayers.TryGetValue(id, out var playerModel))
                {
                    _tableModel.AddPlayer(playerModel);
                }
            }

            _winnerIds.Clear();
        }

        private async Task UpdateBoardAsync()
        {
            // Skipped only when the board already holds capacity views and the model can fill them
            // again; otherwise all item views are recreated.
            if (BoardIsFull() && _tableModel.Players.Count >= _boardCapacity)
            {
                return;
            }

            // Views for at most capacity players from the start of the model;
            // CreateAllOrDisposeAsync yields all of them or none.
            var viewTasks = _tableModel.Players
                .Take(_boardCapacity)
                .Select(model => _roundPlayersViewsFactory.CreateBoardItemViewAsync(model, StopToken)).ToArray();
            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(viewTasks, StopToken);
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            // The board is cleared only after every new view exists, so a cancelled rebuild leaves
            // the old row in place.
            _boardView.ClearPlayers();
            var views = operationResult.Result;
            for (var i = 0; i < views.Length; i++)
            {
                _boardView.AddPlayerView(views[i], i);
            }

            // Example: capacity 5 and 3 players give 3, so the board is not full and the next
            // update rebuilds it.
            _boardPlayersCount = views.Length;
        }

        private async void ForceUpdateBoard()
        {
            _boardPlayersCount = 0;
            await UpdateBoardAsync();
        }

        private Task AddWinnerToBoardAsync(PlayerModel model) => AddWinnerInternalAsync(model);

        private Task AddWinnerInternalAsync(PlayerModel model)
        {
            // Queued on the winners queue, so each animation starts only after the previous one
            // completes.
            return _addWinnersExecutionQueue.EnqueueAndExecuteAsync(() => ExecuteBoardWinnerAnimationAsync(model));
        }

        private void AddPlayerToTable(BingoUserDataModel model)
        {
            _tableModel.AddPlayer(GetPlayerModel(model));
        }

        private void RemovePlayerFromTable(BingoUserDataModel model)
        {
            _tableModel.RemovePlayer(model.user_data_id);
            _tablePlayers.Remove(model.user_data_id);
        }

        private void AddWinnerToTable(PlayerModel playerModel)
        {
            // AddWinner returns the row index used to refresh or scroll to that row.
            var index = _tableModel.AddWinner(playerModel);
            UpdateTableItem(index);
        }

        private async Task ExecuteBoardWinnerAnimationAsync(PlayerModel model)
        {
            var operationResult = await _boardPlayersViewPool.TakeFromPoolAsync(model, StopToken);
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            // Shifts the new view in under the current winners token; a view pushed off the end
            // goes back to the pool.
            var previousLastWinnerView = await _boardView.ShiftWinnerViewAsync(operationResult.Result, _addWinnerCancellationTokenSource.Token);
            if (IsControllerDead)
            {
                return;
            }

            if (previousLastWinnerView != null)
            {
                _boardPlayersViewPool.ReturnToPool(previousLastWinnerView);
            }
        }

        /// <summary>
        /// A visible row is refreshed in place. A hidden row that can be scrolled to gets a
        /// one-time refresh after the scroll ends; the handler is registered before ShowNextPage so
        /// it is in place when the scroll finishes.
        /// </summary>
        private void UpdateTableItem(int index)
        {
            _tableModel.UpdateItem(index);
            if (_tableView.TableComponent.VisibleIndexes.Any(vi => vi.Index.Row == index))
            {
                _tableModel.UpdateItem(index);
            }
            else if (_tableView.RowIsInvisible(index) && _tableView.CanBeScrolledToRow(index))
            {
                StartItemAnimationAfterPageScrolled(index);
                _tableView.TableComponent.ShowNextPage();
            }
        }

        /// <summary>
        /// Returns the cached instance for a known id, so the same model is reused across events.
        /// </summary>
        private PlayerModel GetPlayerModel(BingoUserDataModel model)
        {
            if (_tablePlayers.TryGetValue(model.user_data_id, out var player))
            {
                return player;
            }

            player = ToPlayerModel(model);
            _tablePlayers[player.Id] = player;

            return player;
        }

        private PlayerModel GetWinnerModel(BingoWinnerUserDataModel model)
        {
            if (!_tablePlayers.ContainsKey(model.user_data_id))
            {
                // Rarely a user leaves the room but remains in the winner list
                return _roundPlayersDataConverter.ToDefaultWinnerModel(model);
            }

            // CreateWinner copies the cached player with the winner's rank, leaving the cached
            // model unchanged.
            return CreateWinner(_tablePlayers[model.user_data_id], model.user_data_rank);
        }

        private int GetStartWinnerPlaceForBoard()
        {
            // Before purchase, the board starts at FirstPlaceBeforeCardPurchase; in BeforeStart or
            // Buying at FirstPlaceAfterCardPurchase; in any other state at 1, so every rank is
            // shown.
            switch (_bingoSession.Round.UserState)
            {
                case BingoUserState.BeforePurchase:
                    return _roundPlayersInfoProvider.Config.FirstPlaceBeforeCardPurchase;
                case BingoUserState.BeforeStart:
                case BingoUserState.Buying:
                    return _roundPlayersInfoProvider.Config.FirstPlaceAfterCardPurchase;
                default: return 1;
            }
        }

        private int GetStartWinnerPlaceForTable()
        {
            switch (_bingoSession.Round.UserState)
            {
                case BingoUserState.BeforePurchase:
                    return _roundPlayersInfoProvider.Config.FirstPlaceBeforeCardPurchase;
                case BingoUserState.BeforeStart:
                case BingoUserState.Buying:
                    // After purchase, the table's start place depends on the layout rather than
                    // the board setting.
                    return _isMobileLayout
                        ? _roundPlayersInfoProvider.Config.FirstPlaceToShowMobile
                        : _roundPlayersInfoProvider.Config.FirstPlaceToShowNotMobile;
                default: return 1;
            }
        }
        
        /// <summary>
        /// Example: FirstPlaceAfterCardPurchase 4 gives 3 leading winners skipped.
        /// </summary>
        private int GetWinnersCountToSkipForBoard() => _roundPlayersInfoProvider.Config.FirstPlaceAfterCardPurchase - 1;

        private int GetWinnersCountToSkipForTable() => _isMobileLayout
            ? _roundPlayersInfoProvider.Config.FirstPlaceToShowMobile - 1
            : _roundPlayersInfoProvider.Config.FirstPlaceToShowNotMobile - 1;

        private void StartItemAnimationAfterPageScrolled(int index)
        {
            Action onScrollFinished = null;
            // The handler is declared null first so the lambda can unsubscribe itself, and so runs
            // only once.
            onScrollFinished = () =>
            {
                _tableView.TableComponent.ScrollFinished -= onScrollFinished;
                _tableModel.UpdateItem(index);
            };
            _tableView.TableComponent.ScrollFinished += onScrollFinished;
        }

        private void ShowTopPanelIfNeeded()
        {
            if (_hideTopPanelWhenTableIsShown)
            {
                DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
                // In BeforeStart only the menu button is toggled; the top panel request is not
                // sent.
                if (_bingoSession.Round.UserState != BingoUserState.BeforeStart)
                {
                    DispatchBubblingEvent(BingoRequestShowTopPanelEvent.Default);
                }
            }
        }

        private void HideTopPanelIfNeeded()
        {
            if (_hideTopPanelWhenTableIsShown)
            {
                DispatchBubblingEvent(SidePanelEvents.HideMenuButtonEvent.Default);
                if (_bingoSession.Round.UserState != BingoUserState.BeforeStart)
                {
                    DispatchBubblingEvent(BingoRequestHideTopPanelEvent.Default);
                }
            }
        }

        private PlayerModel ToPlayerModel(BingoUserDataModel dataModel)
        {
            return _roundPlayersDataConverter.ToPlayerModel(dataModel);
        }

        private void ClearWinners()
        {
            // Resets both table sources, jumps to the first page, returns the board's winner views
            // to the pool, then restores removed players and forces a rebuild so they reappear.
            _tableModel.ClearWinners();
            _playersTableViewProvider.ClearWinners();
            _tableView.TableComponent.ShowFirstPage();
            var winnerViews = _boardView.GetWinnerViews();
            _boardPlayersViewPool.ReturnToPool(winnerViews);
            _boardView.ClearWinners();
            PutBackRemovedPlayersToTable();
            ForceUpdateBoard();
        }

        private bool IsCurrentPlayer(UserDataModel dataModel)
        {
            // The session user id is a string; if it does not parse as an int, no data model
            // matches.
            return int.TryParse(_bingoSession.Game.UserProfile.UserId, out var userId) && dataModel.user_data_id == userId;
        }

        private static PlayerModel CreateWinner(PlayerModel player, int rank)
        {
            // Copies every field except rank, which comes from the winner list.
            return new PlayerModel(player.Id,
                player.Name,
                player.IsCurrentUser,
                player.CityMode,
                player.BadgePath,
                player.Avatar,
                player.FrameId,
                rank,
                player.Credits,
                player.Flag);
        }

        private bool BoardIsFull() => _boardPlayersCount == _boardCapacity;

        private void SetupWinnersAnimationQueue()
        {
            // Linked to StopToken, so stopping the controller also cancels animations; the new
            // queue is bound to the new token.
            _addWinnerCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _addWinnersExecutionQueue = new ActionsExecutionQueue(_addWinnerCancellationTokenSource.Token);
        }

        private PlayerModel[] GetLastPlayersToShowOnBoard(PlayerModel[] players)
        {
            // Keeps only the last capacity entries. Example: 7 players, capacity 5: difference 2,
            // result is players[2] to players[6]. With 5 or fewer, the same array is returned.
            var differenceBetweenWinnersAndBoardCapacity = players.Length - _boardCapacity;

            if (differenceBetweenWinnersAndBoardCapacity <= 0)
            {
                return players;
            }

            var firstWinner = differenceBetweenWinnersAndBoardCapacity;
            var result = new PlayerModel[_boardCapacity];
            for (var i = 0; i < _boardCapacity; i++)
            {
                result[i] = players[firstWinner + i];
            }

            return result;
        }
    }
}
