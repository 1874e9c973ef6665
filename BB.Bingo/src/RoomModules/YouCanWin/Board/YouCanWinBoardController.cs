/*
 * Drives the You Can Win board, which shows the top-ranked winners of a bingo round together with
 * the rewards for the current mode. OnStart creates the board view asynchronously and only then
 * subscribes to room and service events, and OnStop removes the view and unsubscribes. Room
 * updates and join/leave events keep a player cache keyed by user id, while winners are stored by
 * rank. A winner is revealed in one of three ways: directly on its board item, as a celebration
 * popup queued into the round-freeze flow, or in a timed sequence when the current player joins a
 * round. _winnerPlaceToShow counts the places already revealed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder;
using BB.Bingo.RoomModules.YouCanWin.Board.Views;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.BingoGame;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.YouCanWin.Board
{
    internal class YouCanWinBoardController : ControllerBase
    {
        private readonly IYouCanWinViewsFactory _youCanWinViewsFactory;
        private readonly IYouCanWinInfoProvider _youCanWinInfoProvider;
        private readonly IYouCanWinDataConverter _youCanWinDataConverter;
        private readonly IYouCanWinSoundPlayer _youCanWinSoundPlayer;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingo90FlowBuilder _bingo90FlowBuilder;
        private readonly IBingoSession _bingoSession;
        private readonly ContainerNode _boardPlaceholder;
        /// <summary>
        /// Player cache keyed by user_data_id. AddPlayer never overwrites an entry, so the first
        /// model received for a user stays until RemovePlayer drops it.
        /// </summary>
        private readonly IDictionary<int, YouCanWinPlayerModel> _players = new Dictionary<int, YouCanWinPlayerModel>();
        /// <summary>
        /// Winners keyed by rank. Only ranks 1 through _maxPlaceToShowOnBoard are stored, and rank
        /// r maps to board item r - 1.
        /// </summary>
        private readonly IDictionary<int, YouCanWinPlayerModel> _winners = new Dictionary<int, YouCanWinPlayerModel>();
        private readonly int _maxPlaceToShowOnBoard;
        private IYouCanWinBoardView _boardView;
        private YouCanWinRewardModel[] _rewardModels;
        /// <summary>
        /// Counts the places revealed by the celebration flow or the join sequence. ClearWinners
        /// resets it to 0, and AllWinnersAreShown compares it with the board capacity.
        /// </summary>
        private int _winnerPlaceToShow;
        private int _bingosLeft;
        private bool _currentPlayerJoinedRound;

        public YouCanWinBoardController(IBingoRoomLayoutView bingoRoomLayoutView,
            IYouCanWinViewsFactory youCanWinViewsFactory,
            IYouCanWinInfoProvider youCanWinInfoProvider,
            IYouCanWinDataConverter youCanWinDataConverter,
            IYouCanWinSoundPlayer youCanWinSoundPlayer,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactory,
            BingoEventAggregator bingoEventAggregator,
            IBingo90FlowBuilder bingo90FlowBuilder,
            IBingoSession bingoSession,
            IDeviceInfo deviceInfo)
        {
            _youCanWinViewsFactory = youCanWinViewsFactory;
            _youCanWinInfoProvider = youCanWinInfoProvider;
            _youCanWinDataConverter = youCanWinDataConverter;
            _youCanWinSoundPlayer = youCanWinSoundPlayer;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _bingoEventAggregator = bingoEventAggregator;
            _bingo90FlowBuilder = bingo90FlowBuilder;
            _bingoSession = bingoSession;

            // Mobile layouts place the board in the left screen node, all others in the right one.
            var name = deviceInfo.IsMobileLayout() ? "left_screen" : "right_screen";
            _boardPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>(name);
            _boardPlaceholder.DrawOrder = _youCanWinInfoProvider.Config.WinAnimationDrawOrder;
            _maxPlaceToShowOnBoard = _youCanWinInfoProvider.Config.BoardItemCapacity;
        }

        public override bool HasFastInitialization => true;

        private bool IsBoardActive => _boardView != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The board view is awaited before any subscription. If creation failed or the controller
        /// stopped in the meantime, no handler is attached, and OnStop's IsBoardActive check
        /// mirrors this.
        /// </summary>
        protected override async void OnStart()
        {
            await AddYouCanWinBoardAsync();

            if (!IsBoardActive || !IsControllerAlive)
                return;

            _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
            _bingoEventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdate);
            _bingoEventAggregator.Service.UserWon.Subscribe(AddWinner);
            _bingoEventAggregator.Service.UserQuit.Subscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserLeftRoom.Subscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserJoinRoom.Subscribe(AddPlayer);
            _bingoEventAggregator.Service.UserJoinedRound.Subscribe(OnJoinedToRound);
            _bingoEventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Subscribe(OnBingosLeftChanged);

            // _rewardModels is only filled by OnRoomUpdate, so this call changes nothing until a
            // room update has arrived.
            UpdateModeRewards();
        }

        protected override void OnStop()
        {
            if (!IsBoardActive)
                return;

            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            _boardPlaceholder.RemoveChild(_boardView);
            _bingoEventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdate);
            _bingoEventAggregator.Service.UserWon.Unsubscribe(AddWinner);
            _bingoEventAggregator.Service.UserQuit.Unsubscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserLeftRoom.Unsubscribe(RemovePlayer);
            _bingoEventAggregator.Service.UserJoinRoom.Unsubscribe(AddPlayer);
            _bingoEventAggregator.Service.UserJoinedRound.Unsubscribe(OnJoinedToRound);
            _bingoEventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Unsubscribe(OnBingosLeftChanged);
        }

        protected override void OnDispose()
        {
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // When the game phase starts and the current player has not joined this round, the
            // board and the stored winners are cleared. The Waiting state clears them in every
            // case.
            if (!_currentPlayerJoinedRound && state == BingoRoundState.Game)
            {
                _currentPlayerJoinedRound = false;
                ClearWinners();
            }

            if (state == BingoRoundState.Waiting)
                ClearWinners();
        }

        private void OnCardsBuying(int cardsCount)
        {
            // Registers the celebration as a task of the round-freeze flow at the
            // BingoCelebrationAnimation priority. Each run of that task reveals at most the next
            // place.
            _bingo90FlowBuilder.BingoRoundFreezeFlowBuilder.WithTask((_, token) => ShowBingoCelebrationAnimationAsync(token), Bingo90RoundFreezeFlowStepPriority.BingoCelebrationAnimation);
        }

        private void OnRoundSummaryCompleted()
        {
            _currentPlayerJoinedRound = false;
            // withCache: false keeps the stored winners but resets the board items and the reveal
            // counter. Rewards for the current mode are then reapplied.
            ClearWinners(withCache: false);
            UpdateModeRewards();
        }

        private void OnRoomUpdate(BingoRoomUpdateDataModel dataModel)
        {
            if (!dataModel.USERS_DATA.IsNullOrEmpty())
                dataModel.USERS_DATA.ForEach(AddPlayer);

            if (!dataModel.GAME_WINNER_LIST.IsNullOrEmpty())
            {
                // Only ranks within the board capacity are taken; with capacity 3, ranks 1 to 3
                // are kept and ranks 0 or 4 are ignored. A winner is stored only if the user is
                // already in the player cache, which is why USERS_DATA is added first, so winners
                // from the same update can be found.
                foreach (var winner in dataModel.GAME_WINNER_LIST.Where(m => 0 < m.user_data_rank && m.user_data_rank <= _maxPlaceToShowOnBoard))
                {
                    if (_players.TryGetValue(winner.user_data_id, out var player))
                        _winners[winner.user_data_rank] = player;
                }
            }

            // The reward tables are replaced on every room update and applied to the board
            // straight away.
            _rewardModels = _youCanWinDataConverter.ToRewardModels(dataModel);
            UpdateModeRewards();
        }

        private void AddWinner(BingoUserDataModel dataModel)
        {
            // Ranks outside 1 to capacity are ignored, using the same bound as OnRoomUpdate.
            if (0 >= dataModel.current_rank || dataModel.current_rank > _maxPlaceToShowOnBoard)
                return;

            var playerModel = ToPlayerModel(dataModel);
            _winners[dataModel.current_rank] = playerModel;

            // After a card purchase, and only if the config allows it, the winner appears on its
            // item at once. This path does not advance _winnerPlaceToShow.
            if (CanShowWinnerOnBcs())
                SetBoardItemWithWinner(playerModel, playerModel.Rank).ShowWinner();
        }

        private async Task ShowBingoCelebrationAnimationAsync(CancellationToken token)
        {
            // Nothing is shown unless the user is playing and the config allows in-round display,
            // and nothing is shown once the counter has reached the board capacity.
            if (!CanShowWinnerInRound() || AllWinnersAreShown())
                return;

            // The counter is advanced before the lookup, so a rank with no stored winner still
            // counts as revealed. Because the check above requires the counter to be below
            // capacity, the place never exceeds capacity.
            if (!_winners.TryGetValue(++_winnerPlaceToShow, out var player))
                return;

            PlayBingoCelebrationSound(_winnerPlaceToShow, player);
            await ShowBingoCelebrationPopupAsync(player, _winnerPlaceToShow, _bingosLeft, token);

            // The popup is awaited first; if the controller died meanwhile, the board item is left
            // untouched.
            if (IsControllerDead)
                return;

            _youCanWinSoundPlayer.PlayBoardItemWinSound();
            await SetBoardItemWithWinner(player, _winnerPlaceToShow).ShowWinnerAsync(token);
        }

        private IBoardItemComponent SetBoardItemWithWinner(YouCanWinPlayerModel playerModel, int place)
        {
            // Places are 1-based and board items 0-based, so place 1 uses Items[0]. Both callers
            // pass places between 1 and capacity.
            var boardItem = _boardView.Items[place - 1];
            var avatarView = _youCanWinViewsFactory.CreateAvatarView(playerModel, boardItem.AvatarSize);
            boardItem.SetupWinner(avatarView, playerModel.Name, playerModel.BadgePath, playerModel.Rank, playerModel.CityMode);
            return boardItem;
        }

        private void RemovePlayer(BingoUserDataModel dataModel)
        {
            _players.Remove(dataModel.user_data_id);
        }

        private void AddPlayer(BingoUserDataModel dataModel)
        {
            if (!_players.ContainsKey(dataModel.user_data_id))
                _players[dataModel.user_data_id] = ToPlayerModel(dataModel);
        }

        /// <summary>
        /// Only the current user's join matters here. Marking the round as joined stops
        /// OnRoundStateChanged from clearing the winners when the game starts.
        /// </summary>
        private async void OnJoinedToRound(BingoQueuedUserDataModel dataModel)
        {
            if (!CurrentPlayerHasJoinedToRound(dataModel))
                return;

            _currentPlayerJoinedRound = true;

            if (!CanShowWinnerOnBcs() && !CanShowWinnerInRound())
                return;

            // Iterates a snapshot, because AddWinner can change _winners during the awaits and a
            // dictionary must not change while it is enumerated. Each winner is shown on its own
            // item, spaced by WinnerAnimationDelayMs on the board's frame pulse, and the counter
            // rises once per winner.
            foreach (var winner in _winners.ToList())
            {
                _winnerPlaceToShow++;
                SetBoardItemWithWinner(winner.Value, winner.Key).ShowWinner();
                await MonosyneTimer.WaitSafeAsync(_youCanWinInfoProvider.Config.WinnerAnimationDelayMs, _boardView.FramePulse, StopToken);

                if (IsControllerDead)
                    return;
            }
        }

        private void OnBingosLeftChanged(int bingosLeft)
        {
            _bingosLeft = bingosLeft;
        }

        private void OnModeSwitched(int mode, int _)
        {
            UpdateModeRewards(animated: true);
        }

        private void UpdateModeRewards(bool animated = false)
        {
            var mode = _bffModuleInfoProvider.GetCurrentModeIndex();

            if (_rewardModels.IsNullOrEmpty())
                return;

            // The mode index is offset by one to match the reward Mode, so index 0 selects the
            // model with Mode 1. If nothing matches, the board's rewards stay unchanged.
            var mostSuitableModeItem = _rewardModels.FirstOrDefault(m => m.Mode == mode + 1);

            if (mostSuitableModeItem == null)
                return;

            var i = 0;
            // Rewards are read by item position, so each Rewards array needs at least as many
            // entries as there are board items.
            foreach (var item in _boardView.Items)
                item.SetReward(mostSuitableModeItem.Rewards[i++], animated);

            // Only animated updates, which come from mode switches, play the credits sound.
            if (animated)
                PlayCreditsSound(mode);
        }

        private void PlayCreditsSound(int mode)
        {
            // The mode is limited to the configured min/max sound range; for example, with a range
            // of 1 to 3, mode 5 plays sound 3.
            var newModeValue = (int)MathUtils.GetInRange(mode, _youCanWinInfoProvider.Config.MinModeCreditsSound, _youCanWinInfoProvider.Config.MaxModeCreditsSound);
            _youCanWinSoundPlayer.PlayCreditsSound(newModeValue);
        }

        private void PlayBingoCelebrationSound(int place, YouCanWinPlayerModel playerModel)
        {
            // The last celebration sound is stopped first, so consecutive celebrations do not play
            // over each other.
            var playingSoundId = _youCanWinSoundPlayer.GetLastBingoCelebrationSoundId();
            _youCanWinSoundPlayer.StopSound(playingSoundId);
            _youCanWinSoundPlayer.PlayBingoCelebrationSound(place, playerModel.IsCurrentUser, _youCanWinInfoProvider.InfoModel.ShowChangePatternAnimation);
        }

        private async Task AddYouCanWinBoardAsync()
        {
            var operationResult = await _youCanWinViewsFactory.CreateYouCanWinBoardViewAsync(StopToken);

            // If creation was cancelled or the controller died, a completed result is disposed and
            // _boardView stays null, so OnStart attaches no handlers.
            if (operationResult.IsCancelled || IsControllerDead)
            {
                operationResult.DisposeIfCompleted();
                return;
            }

            _boardView = operationResult.Result;
            _boardPlaceholder.AddChild(_boardView);
        }

        private async Task ShowBingoCelebrationPopupAsync(YouCanWinPlayerModel playerModel, int bingoLines, int bingosLeft, CancellationToken token)
        {
            // The revealed place is passed to the factory as bingoLines.
            var createCelebrationViewResult = await _youCanWinViewsFactory.CreateBingoCelebrationViewAsync(playerModel, bingoLines, token);

            if (createCelebrationViewResult.IsCancelled || token.IsCancellationRequested)
            {
                createCelebrationViewResult.DisposeIfCompleted();
                return;
            }

            // The child view context and the celebration view are both disposed when the popup
            // task ends, whether it finished, was cancelled or threw.
            using (var viewContext = ViewContext.CreateChild())
            using (var celebrationView = createCelebrationViewResult.Result)
            {
                celebrationView.SetBingosLeft(bingosLeft);

                await _showPopupCommand
                    .ShowPopupAsync(celebrationView
                        , viewContext
                        , token
                        , _showingBehaviorFactory()
                            .Setup(b =>
                            {
                                b.ShowOptions |= ShowingBehaviorOptions.PlayShowAnimation;
                                // The popup plays its show animation with a fade setting of zero.
                                b.FadeSettings = new FadeSettings(0);
                            })
                            .Create());
            }
        }

        private YouCanWinPlayerModel ToPlayerModel(BingoUserDataModel dataModel)
        {
            return _youCanWinDataConverter.ToPlayerModel(dataModel);
        }

        private bool CanShowWinnerOnBcs()
        {
            // True only while the user's state is CardsBought and the config enables showing
            // winners after purchase.
            return _bingoSession.Round.UserState == BingoUserState.CardsBought && _youCanWinInfoProvider.Config.ShowWinnersAfterCardPurchase;
        }

        private bool CanShowWinnerInRound()
        {
            return _bingoSession.Round.UserState == BingoUserState.Play && _youCanWinInfoProvider.Config.ShowWinnersInRound;
        }

        private bool AllWinnersAreShown()
        {
            return _winnerPlaceToShow >= _maxPlaceToShowOnBoard;
        }

        private bool CurrentPlayerHasJoinedToRound(UserDataModel dataModel)
        {
            // The profile user id is a string, so a non-numeric id never matches and the join is
            // ignored.
            return int.TryParse(_bingoSession.Game.UserProfile.UserId, out var userId) && dataModel.user_data_id == userId;
        }

        private void ClearWinners(bool withCache = true)
        {
            // The board items and the counter are reset either way. This needs _boardView, which
            // is non-null whenever the handlers that call this are subscribed.
            if (withCache)
                _winners.Clear();

            _winnerPlaceToShow = 0;
            _boardView.ClearWinners();
        }
    }
}
