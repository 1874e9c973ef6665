/*
 * Keeps the room leaderboard in step with server events. It maps incoming user data to RankUser
 * objects, feeds them to a RankUserTableModel, and fills the view's top-place slots with winners
 * of rank 1 to 3. OnInitialize creates the rank view and a child tabs controller that shares that
 * view and the table model. OnStart subscribes to round, room and user events, sets the winner
 * strategy's top-place count and places the top-place items in the top layout presenter; OnStop
 * undoes those subscriptions and the view. Top items that do not fit, or that the presenter later
 * removes, are held as candidates and shrink the table's top capacity.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Commands;
using BB.Controllers;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;
using BB.Features.BingoGame;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard
{
internal partial class RankLeaderBoardController : ControllerBase
{
    
    private readonly IRankViewFactory _rankViewFactory;
    private readonly IRankItemViewFactory _rankItemViewFactory;
    
    private readonly IBingoRoomLayoutView _layout;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IBingoSession _bingoSession;
    private readonly BingoEventAggregator _eventAggregator;
    
    private readonly IWinnerStrategy _winnerStrategy;
    
    private readonly IAchievementBadgeProvider _achievementBadgeProvider;
    private readonly IAchievementBadgePathResolver _achievementBadgePathResolver;
    
    private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
    
    private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;

    /// <summary>
    /// Users cached by id by ToRankUserModel, so winner entries can clone earlier data. RemoveUser
    /// does not touch this cache, so a user who left can still be found here.
    /// </summary>
    private readonly Dictionary<int, RankUser> _usersInfo = new Dictionary<int, RankUser>();
    private readonly RankUserTableModel _tableModel;
    
    /// <summary>
    /// Top-place items the presenter accepted.
    /// </summary>
    private readonly List<RankPanelItemModel> _topPanelItems = new List<RankPanelItemModel>();
    /// <summary>
    /// Top-place items the presenter rejected or removed; as a stack, the most recently pushed item
    /// is the first one retried.
    /// </summary>
    private readonly Stack<RankPanelItemModel> _candidatesToTopPanelItems = new Stack<RankPanelItemModel>();
    private readonly int _currentUserId;
    /// <summary>
    /// Which user each top-place view currently shows. It is filled by SetTopPlaceWinner and
    /// cleared by ResetTopPlaces, and is read when a view leaves or re-enters the top panel.
    /// </summary>
    private readonly Dictionary<IRankItemView, RankUser> _topViewToRankUserMap = new Dictionary<IRankItemView, RankUser>();

    private IRankView _rankView;
    
    public RankLeaderBoardController(IRankViewFactory rankViewFactory,
        IRankItemViewFactory rankItemViewFactory,
        IBingoRoomLayoutView layout,
        ICreateControllerCommand createControllerCommand,
        IBingoSession bingoSession,
        BingoEventAggregator eventAggregator,
        IWinnerStrategy winnerStrategy,
        IBffModuleInfoProvider bffModuleInfoProvider,
        GameSession session,
        IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
        IAchievementBadgeProvider achievementBadgeProvider,
        IAchievementBadgePathResolver achievementBadgePathResolver)
    {
        _rankViewFactory = rankViewFactory;
        _rankItemViewFactory = rankItemViewFactory;
        _layout = layout;
        _createControllerCommand = createControllerCommand;
        _bingoSession = bingoSession;
        _eventAggregator = eventAggregator;
        _winnerStrategy = winnerStrategy;
        _achievementBadgeProvider = achievementBadgeProvider;
        _achievementBadgePathResolver = achievementBadgePathResolver;
        _bffModuleInfoProvider = bffModuleInfoProvider;
        _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
        // Parsed once for comparing ids in MapBingoUserDataModelToRankUser; int.Parse throws if
        // the profile id is not a plain integer.
        _currentUserId = int.Parse(session.UserProfile.UserId);
        // The table model is given the same strategy instance this controller uses for
        // SetTopPlacesCount and Winners.
        _tableModel = new RankUserTableModel(winnerStrategy);
    }
    
    
    private bool IsBffModuleActive
    {
        get
        {
            return _bffModuleInfoProvider.IsActive;
        }
    }
    
    protected override void OnInitialize()
    {
        _layout.RegisterView<IRankView, NullRanksView>("user_list");
        _rankView = _rankViewFactory.Create();
        // The child controller receives this controller's view and table model, so the tabs show
        // what this controller writes into them.
        _createControllerCommand.CreateAndAddController<RankTabsControllerBase>(this, c =>
        {
            c.RankView = _rankView;
            c.RankUserTableModel = _tableModel;
        });
    }
    
    protected override void OnStart()
    {
        _eventAggregator.Room.RoundStateChanged.SubscribeWithReplay(OnRoundInProgress);
        _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdate);
        _eventAggregator.Service.UserWon.Subscribe(OnUserWon);
        _eventAggregator.Service.UserQuit.Subscribe(RemoveUser);
        _eventAggregator.Service.UserLeftRoom.Subscribe(RemoveUser);
        _eventAggregator.Service.UserJoinedRound.Subscribe(AddUser);
        _eventAggregator.Service.UserJoinRoom.Subscribe(AddUser);
        
        // This must run before AddTopPlaceItemsToTopLayout: that method may lower the top
        // capacity, and setting the count afterwards would overwrite those decreases.
        _winnerStrategy.SetTopPlacesCount(_rankView.TopPlaceItems.Count);       
        _layout.SetView(_rankView);
        // The handler is attached before items are added, so removals caused by later additions
        // are seen.
        _rankView.TopLayoutPresenter.OnItemsRemoved += OnTopItemsRemoved;
        AddTopPlaceItemsToTopLayout();
    }

    protected override void OnStop()
    {
        _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundInProgress);
        _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdate);
        _eventAggregator.Service.UserWon.Unsubscribe(OnUserWon);
        _eventAggregator.Service.UserQuit.Unsubscribe(RemoveUser);
        _eventAggregator.Service.UserLeftRoom.Unsubscribe(RemoveUser);
        _eventAggregator.Service.UserJoinedRound.Unsubscribe(AddUser);
        _eventAggregator.Service.UserJoinRoom.Unsubscribe(AddUser);
        _rankView.TopLayoutPresenter.OnItemsRemoved -= OnTopItemsRemoved;
        _layout.RemoveView(_rankView);
    }
    
    protected override void OnDispose()
    {
        _rankView.Dispose();
    }
    
    /// <summary>
    /// Each top-place view is offered to the presenter. A rejected one becomes a candidate and
    /// lowers the table's top capacity by one. For example, with 3 top views and room for 2, one
    /// candidate is pushed and one decrease is requested.
    /// </summary>
    private void AddTopPlaceItemsToTopLayout()
    {
        foreach (IRankItemView itemView in _rankView.TopPlaceItems)
        {
            var topRankPanelItemModel = new RankPanelItemModel(itemView, TopRankPanelPriority.TopRankPlaceItem);
            if (_rankView.TopLayoutPresenter.TryAddItem(topRankPanelItemModel))
            {
                _topPanelItems.Add(topRankPanelItemModel);
            }
            else
            {
                _candidatesToTopPanelItems.Push(topRankPanelItemModel);
                _tableModel.TryDecreaseTopCapacity();
            }
        }
    }
    /// <summary>
    /// Starting or InProgress both clear the shown top places, the view-to-user map and the table's
    /// winners, so a new round begins with none.
    /// </summary>
    private void OnRoundInProgress(BingoRoundState state)
    {
        if (state == BingoRoundState.Starting || state == BingoRoundState.InProgress)
        {
            ResetTopPlaces();
            _tableModel.ClearWinners();
        }
    }
    
    private void OnRoomUpdate(BingoRoomUpdateDataModel model)
    {
        // Top places are reset only when the update reports cards, players and a non-idle round.
        if (model.CARD_COUNT > 0 || model.CARD_TOTAL > 0)
        {
            if (model.PLAYER_COUNT > 0 && model.GAME_STATUS != BingoRoundState.Idle)
            {
                ResetTopPlaces();
            }
        }
        if (model.USERS_DATA != null)
        {
            // Users are added before winners so that ToWinnerUserModel can find the users of the
            // same update in the cache.
            _tableModel.AddUserRange(model.USERS_DATA.Select(ToRankUserModel).ToArray(model.USERS_DATA.Length));
        }

        if (model.GAME_WINNER_LIST != null) {
            // Create new winners.
            AddWinnerRange(model.GAME_WINNER_LIST);
        }
    }
    
    /// <summary>
    /// Batch winners fill their top places without animation; the table receives them in one call
    /// after the loop.
    /// </summary>
    private void AddWinnerRange(BingoWinnerUserDataModel[] winnerModels)
    {
        var winners = new List<RankUser>(winnerModels.Length);
        foreach (BingoWinnerUserDataModel winnerModel in winnerModels)
        {
            RankUser winner = ToWinnerUserModel(winnerModel);
            winners.Add(winner);
            SetTopPlaceWinner(winner, false);
        }
        _tableModel.AddWinnerRange(winners);
    }
   
    /// <summary>
    /// A live win plays a sound and fills the top place with animation. The user is mapped with a
    /// payout, but is not cached.
    /// </summary>
    private void OnUserWon(BingoUserDataModel model)
    {
        RankUser user = MapBingoUserDataModelToRankUser(model);
        _bingoRoomSoundPlayer.PlaySound("mc_sfxFirstPlace");
        _tableModel.AddWinner(user);
        SetTopPlaceWinner(user);
    }
        
    private void ResetTopPlaces()
    {
        // The map is cleared along with the view so that a later removal of a slot does not bring
        // back a user from an earlier round.
        _rankView.ResetTopPlaces(_bingoSession.CityLevel.RanksRewards, IsBffModuleActive);
        _topViewToRankUserMap.Clear();
    }

    private void SetTopPlaceWinner(RankUser user, bool animated = true)
    {
        // Only ranks 1 to 3 that also have a view are shown. For example, rank 3 with 2 top views
        // shows nothing, and rank 4 is handled by the table alone.
        if (user.Rank > 0 && user.Rank <= 3 && user.Rank <= _rankView.TopPlaceItems.Count)
        {
            Size avatarSize = _rankView.TopPlaceItems[user.Rank - 1].FrameSize;
            IUserAvatarView avatarView = _rankItemViewFactory.CreateUserAvatarView(user, avatarSize);
            ContainerNode flag = _rankItemViewFactory.CreateFlag(user.Flag);
            _rankView.FillTopPlace(user, avatarView, flag, animated);
            // The map is updated only while the controller is alive. The old entry is removed
            // first because Dictionary.Add throws on a duplicate key.
            if (IsControllerAlive)
            {
                if (user.Rank - 1 < _rankView.TopPlaceItems.Count)
                {
                    _topViewToRankUserMap.Remove(_rankView.TopPlaceItems[user.Rank - 1]);
                    _topViewToRankUserMap.Add(_rankView.TopPlaceItems[user.Rank - 1], user);
                }
            }
        }
    }
        
    /// <summary>
    /// Picks the city-level reward by rank, falling back to the last entry for out-of-range ranks.
    /// For example, 5 rewards and rank 7 give RanksRewards[4], and rank 0 gives the last entry too.
    /// An empty rewards array makes Last throw.
    /// </summary>
    private void ApplyDefaultRewards(RankUser user)
    {
        CityLevelInfo cityLevel = _bingoSession.CityLevel;
        RankRewardsModel rankRewards = (user.Rank <= cityLevel.RanksRewards.Length && user.Rank > 0) ? cityLevel.RanksRewards[user.Rank - 1] : cityLevel.RanksRewards.Last();
        user.SetPayout(rankRewards.Coins, rankRewards.Credits);
    }

    /// <summary>
    /// The cached user is cloned so that setting the rank and payout leaves the cached entry
    /// unchanged. An unknown id gives a user with only Id, Rank and payout set.
    /// </summary>
    private RankUser ToWinnerUserModel(BingoWinnerUserDataModel model)
    {
        RankUser user = _usersInfo.ContainsKey(model.user_data_id)
            ? _usersInfo[model.user_data_id].Clone()
            : new RankUser { Id = model.user_data_id };

        user.Rank = model.user_data_rank;
        user.IsBffActive = IsBffModuleActive;
        ApplyDefaultRewards(user);
        return user;
    }

    /// <summary>
    /// On first sight a user is mapped without a payout and cached. Later calls return the cached
    /// object even if the new data differs.
    /// </summary>
    private RankUser ToRankUserModel(BingoUserDataModel model)
    {
        if (!_usersInfo.TryGetValue(model.user_data_id, out RankUser user))
        {
            user = MapBingoUserDataModelToRankUser(model, false);
            _usersInfo[user.Id] = user;
        }
        return user;
    }

    /// <summary>
    /// With fillPayout, the server's coins and credits are used only when BFF is active and either
    /// value is positive; otherwise the default city-level rewards for the rank apply. The badge
    /// path is set only for an active badge.
    /// </summary>
    private RankUser MapBingoUserDataModelToRankUser(BingoUserDataModel model, bool fillPayout = true)
    {
        var rankUser = new RankUser {
                Id = model.user_data_id, 
                Rank = model.current_rank, 
                Name = model.user,
                SocialNetworkId = model.fb_user_id, 
                Country = model.user_flag, 
                FrameId = model.user_frame, 
                Flag = model.user_flag,
                CityMode = model.cityMode,
                IsCurrentUser = (model.user_data_id == _currentUserId),
                Avatar = UserAvatarConverter.ToModel(model.avatar)
            };

        if (fillPayout)
        {
            rankUser.IsBffActive = IsBffModuleActive;
            if (IsBffModuleActive && (model.rankCoins > 0 || model.rankCredits > 0))
            {
                rankUser.SetPayout(model.rankCoins, model.rankCredits);
            }
            else
            {
                ApplyDefaultRewards(rankUser);
            }
        }

        AchievementBadgeBase achievementBadgeBase = _achievementBadgeProvider.GetBadge(model.user_data_id.ToString(), AchievementBadgePlace.RankTable);
        if (achievementBadgeBase.IsActive)
        {
            rankUser.AchievementBadgePath = _achievementBadgePathResolver.GetLeaderboardPath(achievementBadgeBase);
        }
        
        return rankUser;

    }
    
    private void AddUser(BingoUserDataModel model)
    {
        _tableModel.AddUser(ToRankUserModel(model));
    }
    
    /// <summary>
    /// Removal is by id only; the table model decides what an unknown id does.
    /// </summary>
    private void RemoveUser(BingoUserDataModel model)
    {
        _tableModel.RemoveUser(model.user_data_id);
    }

    private void OnTopItemsRemoved(IReadOnlyList<RankPanelItemModel> removedItems)
    {
        foreach (var removedItem in removedItems)
        {
            RemoveItemFromTopPanel(removedItem);
        }
    }

    /// <summary>
    /// The removed item becomes a candidate again. If the table's top capacity could shrink, the
    /// user that view showed is added to the table as a winner, unless the strategy already lists
    /// them among Winners.
    /// </summary>
    private void RemoveItemFromTopPanel(RankPanelItemModel removedItem)
    {
        _candidatesToTopPanelItems.Push(removedItem);
        if (_tableModel.TryDecreaseTopCapacity())
        {
            if (removedItem.View is IRankItemView rankItemView
                && _topViewToRankUserMap.TryGetValue(rankItemView, out RankUser removedUser)
                && _winnerStrategy.Winners.All(winner => removedUser.Id != winner.Id))
            {
                _tableModel.AddWinner(removedUser);
            }
        }
    }

    /// <summary>
    /// Pops candidates back into the presenter until one does not fit; that one is pushed back and
    /// the loop stops. For each item that fits and raises the top capacity, the user its view shows
    /// is removed from the table, since the top panel shows them again.
    /// </summary>
    private void TryAddTopItemsFromStack()
    {
        var hasFreeSpace = true;
        while (hasFreeSpace && _candidatesToTopPanelItems.Any())
        {
            RankPanelItemModel itemToAdd = _candidatesToTopPanelItems.Pop();
            if (_rankView.TopLayoutPresenter.TryAddItem(itemToAdd))
            {
                if (_tableModel.TryIncreaseTopCapacity())
                {
                    if (itemToAdd.View is IRankItemView rankItemView
                        && _topViewToRankUserMap.TryGetValue(rankItemView, out RankUser addedUser))
                    {
                        _tableModel.RemoveUser(addedUser.Id);
                    }
                }
            }
            else
            {
                hasFreeSpace = false;
                _candidatesToTopPanelItems.Push(itemToAdd);
            }
        }
    }
    
    
}
}
