using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Common.Services;
using BB.Messaging;
using BB.Bingo.RoomBasis.Ranks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class RanksTests
    {
        /// <summary>
        /// The round's winners take the board's top places; one ranked below them leads the rank list, here the
        /// collapsed one (the room's ranks data asks for it), which shows it with an item view from the board's pool.
        /// (On one thread, as the game runs its frames: the board's async void start goes on beside the server's update
        /// otherwise, and the list can miss the winners.)
        /// </summary>
        [Fact]
        public void The_round_winners_the_server_sends_take_the_top_places_and_lead_the_rank_list()
            => Nito.AsyncEx.AsyncContext.Run(RoundWinnersLeadTheRankListAsync);

        private static async Task RoundWinnersLeadTheRankListAsync()
        {
            var server = new RoomServer();
            var board = new RankBoard();
            var list = new RankList();
            var game = new BB.Features.Communication.GameSession
            {
                UserProfile = new BB.Features.User.Models.UserProfileModel { UserId = "7" },
                UserInventory = new BB.Features.User.Models.UserInventoryModel(),
                GameInfo = new BB.Features.Models.GameInfoModel()
            };
            // The city level's rank payouts, as the city's tiers give them.
            var level = new CityLevelInfo { RanksRewards = new[] { new RankRewardsModel(300, 30), new RankRewardsModel(200, 20), new RankRewardsModel(100, 10) } };
            var city = Defaults<ICityFacade>.With(("TiersInfo", Defaults<ITiersInfo>.With(("GetCurrentTier", Defaults<ITier>.With(("GetCurrentCityLevel", level)))))
                , ("City", new CityModel { Id = 1, Name = "Test City" }));
            using (var room = new BingoScope(server, b =>
            {
                // The ranks and the round summary (whose rank state RanksModule adds) as BingoModules composes them, on a desktop.
                new RoundSummaryModule().Load(b);
                new RanksModule(Defaults<IDeviceInfo>.With(("ScreenLayoutType", ScreenLayoutType.Desktop))).Load(b);
                b.RegisterInstance(game);
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => city, game));
                b.RegisterInstance<IUiFactory>(new RankViews(board, list));
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgeProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgePathResolver>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.IUserAvatarViewModelFactory>.Create());
                b.RegisterInstance(Defaults<IUserAvatarViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.UserInfo.Country.IFlagViewFactory>.Create());
                // The game's popups (the rank list opens in one): no popup is shown here.
                b.RegisterInstance(Defaults<IShowPopupCommand>.Create());
                b.RegisterInstance(new ViewContextFactory((view, tag) => Defaults<IViewContext>.Create()));
                b.RegisterInstance(BingoScope.PoolThread()).Keyed(BB.Environment.Threads.Loading);
                // The ranks API the desktop board's tabs tell the list's state to: no request is answered here.
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Ranks.Common.Communication.Api.IRanksApi>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
            }))
            {
                board.Game = list.Game = room.Game;
                ((BB.Bingo.Room.Modules.Common.IModuleCollector)room.Scope.Resolve<BB.Bingo.RoomBasis.Ranks.Common.IRanksInfoProvider>())
                    .Collect(new BB.Features.Communication.Authentication.Dto.CityModuleDto { ranks = new BB.Features.Communication.Authentication.Dto.RanksDto { isRankListCollapsed = true } });
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);

                // The room's module lifecycle opens the ranks module by its id, as it does for every module.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("ranks"), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                Assert.Equal(3, board.TopPlaceItems.Count);

                // The round's winners as the server's room update lists them: players 12 (first), 7, the player (third), and 15 (fourth).
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel
                {
                    GAME_WINNER_LIST = new[] { new BingoWinnerUserDataModel { user_data_id = 12, user_data_rank = 1 }, new BingoWinnerUserDataModel { user_data_id = 7, user_data_rank = 3 },
                        new BingoWinnerUserDataModel { user_data_id = 15, user_data_rank = 4 } }
                });

                Assert.Equal(new[] { (12, 1, 300), (7, 3, 100) }, board.Filled.Select(u => (u.Id, u.Rank, u.Coins)));
                // The board's tabs fill its item view pool on starting, then open the list.
                var started = DateTime.UtcNow;
                while (list.Shown.Count == 0 && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                    await Task.Delay(5);
                Assert.Single(list.Shown);
                // The room closes its controllers before its layout goes.
                root.Dispose();
            }
        }

        /// <summary>
        /// A board with fewer top places than the podium's three, as the lightning room's phone board has one: a winner
        /// ranked past them gets no top place, and the winners above take theirs.
        /// </summary>
        [Fact]
        public async Task A_winner_ranked_past_the_boards_top_places_gets_none()
        {
            var server = new RoomServer();
            var board = new RankBoard { Places = 1 };
            var list = new RankList();
            var game = new BB.Features.Communication.GameSession
            {
                UserProfile = new BB.Features.User.Models.UserProfileModel { UserId = "7" },
                UserInventory = new BB.Features.User.Models.UserInventoryModel(),
                GameInfo = new BB.Features.Models.GameInfoModel()
            };
            var level = new CityLevelInfo { RanksRewards = new[] { new RankRewardsModel(300, 30), new RankRewardsModel(200, 20), new RankRewardsModel(100, 10) } };
            var city = Defaults<ICityFacade>.With(("TiersInfo", Defaults<ITiersInfo>.With(("GetCurrentTier", Defaults<ITier>.With(("GetCurrentCityLevel", level)))))
                , ("City", new CityModel { Id = 1, Name = "Test City" }));
            using (var room = new BingoScope(server, b =>
            {
                new RoundSummaryModule().Load(b);
                new RanksModule(Defaults<IDeviceInfo>.With(("ScreenLayoutType", ScreenLayoutType.Desktop))).Load(b);
                b.RegisterInstance(game);
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => city, game));
                b.RegisterInstance<IUiFactory>(new RankViews(board, list));
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgeProvider>.Create());
                b.RegisterInstance(Defaults<BB.Features.AchievementBadges.IAchievementBadgePathResolver>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.IUserAvatarViewModelFactory>.Create());
                b.RegisterInstance(Defaults<IUserAvatarViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.UserInfo.Country.IFlagViewFactory>.Create());
                b.RegisterInstance(Defaults<IShowPopupCommand>.Create());
                b.RegisterInstance(new ViewContextFactory((view, tag) => Defaults<IViewContext>.Create()));
                b.RegisterInstance(BingoScope.PoolThread()).Keyed(BB.Environment.Threads.Loading);
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.Ranks.Common.Communication.Api.IRanksApi>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
            }))
            {
                board.Game = list.Game = room.Game;
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("ranks"), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                Assert.Single(board.TopPlaceItems);

                // The round's winners: player 12 (first) and the player (second).
                var thrown = Record.Exception(() => server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel
                {
                    GAME_WINNER_LIST = new[] { new BingoWinnerUserDataModel { user_data_id = 12, user_data_rank = 1 }, new BingoWinnerUserDataModel { user_data_id = 7, user_data_rank = 2 } }
                }));
                root.Dispose();

                Assert.Null(thrown);
                Assert.Equal(new[] { (12, 1) }, board.Filled.Select(u => (u.Id, u.Rank)));
            }
        }

        /// <summary>
        /// On a phone a badge sits over the room and only reserves its space in the board's top panel. When an item of
        /// higher priority needs that space, the badge's reserved space leaves the panel, and the badge stays where it
        /// is, in the room's over-room placeholder.
        /// </summary>
        [Fact]
        public void A_badge_over_the_room_that_loses_its_top_panel_space_stays_over_the_room()
        {
            var game = new TestGame();
            var panel = new Monosyne.Scene.V3.Layout.VerticalLayoutGroupNode(game) { BoundingRect = new Rectangle(0, 0, 100, 100) };
            var presenter = new TopLayoutPresenter(panel, new BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.SortingStrategyMobile(), new TopLayoutRemovableItemsStrategy());
            var overRoom = new ContainerNode(game);
            new ContainerNode(game).AddChild(overRoom);
            IContentView View() => Defaults<IContentView>.With(("Content", new ContainerNode(game) { BoundingRect = new Rectangle(0, 0, 100, 80) }));
            var badge = new RankPanelItemModel(View(), BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.TopRankPanelPriority.PromoBadgeItem);
            overRoom.AddChild(badge.View);
            Assert.True(presenter.TrySpaceAllocationForItem(badge));

            Assert.True(presenter.TryAddItem(new RankPanelItemModel(View(), BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.TopRankPanelPriority.MinigameStartButton)));

            Assert.False(overRoom.IsDisposed);
            Assert.Same(overRoom, badge.View.Content.Parent);
            Assert.Single(panel.Children);
        }

        /// <summary>The rank board as the room shows it (its scene is not part of the game's code): it keeps the top places it is given.</summary>
        private sealed class RankBoard : IRankView, ITopLayoutPresenter
        {
            public Game Game;
            public readonly List<RankUser> Filled = new List<RankUser>();
            private ContainerNode _content;

            public ContainerNode Content => _content ?? (_content = new ContainerNode(Game));
            public event Action TopPlaceButtonClicked = () => { };
            public event Action<IReadOnlyList<RankPanelItemModel>> OnItemsRemoved = i => { };
            public IReadOnlyList<IRankItemView> TopPlaceItems { get; private set; } = new IRankItemView[0];
            public ContainerNode UserListPlaceholder => Content;
            public ITopLayoutPresenter TopLayoutPresenter => this;
            public int TopListLayoutBoundsHeight => 0;
            public ContainerNode UnderRankPlaceholder => Content;
            public IReadOnlyList<AbstractNode> LayoutNodes => new AbstractNode[0];
            public IReadOnlyList<RankPanelItemModel> LayoutItems => new RankPanelItemModel[0];
            public int Places = 3;
            public void SetTopItemsViews(IReadOnlyList<IRankItemView> items) => TopPlaceItems = items.Take(Places).ToArray();
            public void ResetTopPlaces(IReadOnlyList<RankRewardsModel> ranksRewards, bool withBffProgress) => Filled.Clear();
            public void FillTopPlace(RankUser user, IUserAvatarView userAvatarView, ContainerNode flagView, bool animated = true) => Filled.Add(user);
            public bool TryAddItem(RankPanelItemModel itemModel) => true;
            public bool TryRemoveItem(RankPanelItemModel itemModel) => true;
            public bool TryRemoveSpace(RankPanelItemModel itemModel) => true;
            public bool TrySpaceAllocationForItem(RankPanelItemModel itemModel) => true;
            public bool TryAddToTopLayotuItem(RankPanelItemModel itemModel) => true;
            public bool TryAllocationSpaceToTopLayoutItem(RankPanelItemModel itemModel) => true;
            public bool TryRemoveItemFromTopLayout(RankPanelItemModel itemModel) => true;
            public bool TryRemoveSpaceFromTopLayout(RankPanelItemModel itemModel) => true;
            public IReadOnlyList<IRankItemView> GetTopLayoutItems() => TopPlaceItems;
            public Task HideRankTopPlacesAsync() => Task.CompletedTask;
            public Task ShowRankTopPlacesAsync() => Task.CompletedTask;
            public Task HideRankTopPlacesInTurnAsync(CancellationToken stopToken) => Task.CompletedTask;
            public Task ShowRankTopPlacesInTurnAsync(CancellationToken stopToken) => Task.CompletedTask;
            public void DisableTopRankButtons() { }
            public void EnableTopRankButtons() { }
            public bool IsDisposed => false;
            public void Dispose() { }
            public T AddOwnership<T>(T obj) where T : IDisposable => obj;
            public T RemoveOwnership<T>(T obj) where T : IDisposable => obj;
        }

        /// <summary>The collapsed rank list as the room shows it: it keeps the item views it is given.</summary>
        private sealed class RankList : BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views.IRankCollapsedView
        {
            public Game Game;
            public readonly List<AbstractNode> Shown = new List<AbstractNode>();
            private ContainerNode _content;
            public ContainerNode Content => _content ?? (_content = new ContainerNode(Game));
            public void ClearList() => Shown.Clear();
            public void FillCollapsedList(AbstractNode node) => Shown.Add(node);
            public Task PlayWinUserAnimationAsync(AbstractNode node) => Task.CompletedTask;
            public void SetTimeScale(float timeScale) { }
            public bool IsDisposed => false;
            public void Dispose() { }
            public T AddOwnership<T>(T obj) where T : IDisposable => obj;
            public T RemoveOwnership<T>(T obj) where T : IDisposable => obj;
        }

        /// <summary>The game's view factory with the room's rank board and list; any other view is a blank stand-in.</summary>
        private sealed class RankViews : IUiFactory
        {
            private readonly RankBoard _board;
            private readonly RankList _list;
            public RankViews(RankBoard board, RankList list) { _board = board; _list = list; }
            public TView Create<TView>(bool initialize = true) where TView : IContentView
                => typeof(TView) == typeof(IRankView) ? (TView)(object)_board
                    : typeof(TView) == typeof(BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views.IRankCollapsedView) ? (TView)(object)_list
                    : Defaults<IUiFactory>.Create().Create<TView>(initialize);
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        }

        /// <summary>
        /// On a mobile layout the room's pre-round badges take their place in the rank board's top layout, and the
        /// Thanksgiving modes widget asks for the over-room placement by its name (ThanksgivingModule).
        /// </summary>
        [Fact]
        public void A_mobile_rooms_badges_go_to_the_rank_boards_top_layout_and_the_over_room_placement_is_named()
        {
            using (var room = new BingoScope(new RoomServer(), b => new RanksModule(Defaults<IDeviceInfo>.With(("ScreenLayoutType", ScreenLayoutType.Mobile))).Load(b)))
            {
                Assert.IsType<TopRankAddingItemStrategy>(room.Scope.Resolve<ITopRankAddingItemStrategy>());
                Assert.IsType<OverRoomTopRankAddingItemStrategy>(room.Scope.ResolveKeyed<ITopRankAddingItemStrategy>("OverRoomTopRankAddingItemStrategy"));
            }
        }

        [Fact]
        public void The_round_ends_rank_rewards_the_server_sends_are_claimed_for_the_round_summary()
        {
            // The server's rewards carry their kind as its number (RewardType.Rank = 16), and the summary claims them by it.
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)4, Type = (BB.Features.Models.Rewards.RewardType)16, Amount = 2 });
            var claimed = new BB.Bingo.Room.Round.Common.RoundSummaryRewardsFacade(rewards, null, null).ClaimRanks();
            Assert.Equal(new long[] { 2 }, claimed.Select(r => r.Amount));
        }

        [Fact]
        public void The_round_ends_coins_the_server_sends_are_claimed_for_the_round_summary()
        {
            // The server's round rewards carry the round's event and kind as numbers (RewardEvent.Round = 4,
            // RewardType.Coins = 2), as the lobby's round readers take them; the summary shows their sum.
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)4, Type = (BB.Features.Models.Rewards.RewardType)2, Amount = 120 });
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)4, Type = (BB.Features.Models.Rewards.RewardType)2, Amount = 30 });
            var claimed = new BB.Bingo.Room.Round.Common.RoundSummaryRewardsFacade(rewards, null, null).ClaimRoundRewards();
            Assert.Equal(new[] { ((BB.Features.Models.Rewards.RewardType)2, 150L) }, claimed.Select(r => (r.Type, r.Amount)));
            Assert.Empty(rewards.List());
        }

        [Fact]
        public void The_round_ends_turn_in_rewards_the_server_sends_are_claimed_for_the_round_summary()
        {
            // The server's turn-in rewards carry its turn-in event (RewardEvent.Turnin = 10), as the lobby's
            // achievements read them; the summary claims the achievements apart from the other rewards.
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)10, Type = BB.Features.Models.Rewards.RewardType.Coins, Amount = 300 });
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)10, Type = BB.Features.Models.Rewards.RewardType.Achievement, Amount = 1 });
            var summary = new BB.Bingo.Room.Round.Common.RoundSummaryRewardsFacade(rewards, null, null);
            Assert.Equal(new long[] { 300 }, summary.ClaimTurnInRewards().Select(r => r.Amount));
            Assert.Equal(new[] { BB.Features.Models.Rewards.RewardType.Achievement }, summary.ClaimTurnInAchievements().Select(r => r.Type));
        }

        [Fact]
        public void The_collection_items_a_turn_in_uses_up_are_claimed_for_the_round_summary()
        {
            // A turn-in's used-up collection items come as negative Album entries of the server's turn-in event
            // (RewardEvent.Turnin = 10), which the turn-in rewards' claim leaves to this one.
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new BB.Features.Models.Rewards.RewardModel { Event = (BB.Features.Models.Rewards.RewardEvent)10, Type = BB.Features.Models.Rewards.RewardType.Album, Amount = -3, ItemId = 4 });
            var claimed = new BB.Bingo.Room.Round.Common.RoundSummaryRewardsFacade(rewards, null, null).ClaimTurnInCollectionsRewards();
            Assert.Equal(new long[] { -3 }, claimed.Select(r => r.Amount));
            Assert.Empty(rewards.List());
        }
    }
}
