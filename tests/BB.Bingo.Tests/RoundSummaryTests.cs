using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.Room.Round.EndFlow;
using BB.Bingo.RoomBasis.Ranks;
using BB.Bingo.RoomBasis.Ranks.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class RoundSummaryTests
    {
        [Fact]
        public Task The_round_ends_and_the_round_summary_shows_the_ranks_the_server_gave_the_player() =>
            PlayRoundsAsync(1, (room, summary, ranksView) =>
            {
                Assert.Empty(room.Errors.Codes);
                // The summary showed the player's places, best first, and closed again.
                Assert.Equal(new[] { "started", "completed" }, summary);
                Assert.Equal(new long[] { 5, 9 }, ranksView.Shown);
                Assert.NotNull(ranksView.Screen);
                Assert.DoesNotContain(ranksView.Screen, room.Canvas.Children);
            });

        /// <summary>
        /// A module's part of the summary whose scene has no states (as the engine stand-in's blank scene): its play
        /// ends at once, so the summary state that awaits it goes on.
        /// </summary>
        [Fact]
        public async Task A_summary_part_whose_scene_has_no_states_plays_through_at_once()
        {
            var game = new TestGame();
            var part = new BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views.RoundSummaryPlayablePartialView(
                new Monosyne.Content.ContentManager(game, null).Load<ContainerNode>("summary"), null);

            await part.PlayAsync();
        }

        [Fact]
        public Task Each_round_end_plays_the_round_summary_once() =>
            // The room's modules queue their end-round steps again at each round start; the flow of round 2 holds them once.
            PlayRoundsAsync(2, (room, summary, ranksView) =>
            {
                Assert.Empty(room.Errors.Codes);
                Assert.Equal(new[] { "started", "completed", "started", "completed" }, summary);
            });

        [Fact]
        public Task The_round_summary_shows_the_cards_and_flies_their_coins_to_the_summarys_counter() =>
            // The round's coins are the cards' reward: the cards' summary state flies them to the coins counter.
            PlayRoundsAsync(1, (room, summary, ranksView) =>
            {
                Assert.Empty(room.Errors.Codes);
                Assert.Equal(new[] { "started", "completed" }, summary);
                // The coins flew to the counter, which counts up toward them (the screen closes while it runs on).
                Assert.InRange(long.Parse(BB.MonosyneExt.NodeExtensions.GetText(ranksView.Counter)), 1, 150);
            }, coins: 150);

        /// <summary>A round bought with dice brings dice rewards; the dice module's summary state shows them.</summary>
        [Fact]
        public void A_rounds_dice_rewards_give_the_round_summary_its_dice_state()
        {
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BB.Bingo.RoomModules.Dice.DiceModule().Load(b);
                // The round's rewards as the game keeps them, with the player's session and static data outside the room.
                b.RegisterInstance<BB.Features.Rewards.IRewardsRepository>(rewards);
                b.RegisterInstance(new BB.Features.Communication.GameSession());
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
            }))
            {
                // The city modules turn the dice on, and the room's module lifecycle has opened the dice module.
                var dice = room.Scope.Resolve<BB.Bingo.RoomModules.Dice.Common.IDiceInfoProvider>();
                ((IModuleCollector)dice).Collect(new BB.Features.Communication.Authentication.Dto.CityModuleDto { dice = new BB.Features.Communication.Authentication.Dto.DiceDto
                {
                    themeName = "classic", itemsOnCards = new Dictionary<int, Dictionary<int, BB.Features.Communication.Authentication.Dto.ItemsOnCardsDto>>(),
                    progress = new BB.Features.Communication.Authentication.Dto.DiceProgressDto { maxValue = 10 },
                    widgetProgress = new BB.Features.Dice.Communication.Dtos.Roll.WidgetDataDto { currentMissionRewards = new BB.Features.Communication.Rewards.Dto.RewardDto[0], lastMissionRewards = new BB.Features.Communication.Rewards.Dto.RewardDto[0] }
                } });
                dice.MarkModuleAsActivated();
                room.Bootstrap(dice.Id, b =>
                {
                    // The boosts and the summary's views (downloaded art), kept outside the dice module.
                    b.RegisterInstance(Defaults<BB.Features.Boosts.IBoostsManager>.Create());
                    b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Mods.Factories.IModsSummaryViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.Dice.Common.IDiceViewsFactory>.Create());
                });
                // The round's dice rewards, as the game's rewards handling keeps them: a normal and a big die.
                rewards.Add(new RewardModel { Event = RewardEvent.DiceBuyRound, Type = RewardType.DiceRolls, Amount = 2,
                    Options = new RewardOptionsModel { Dice = new DiceOptionsModel(1, "classic", BB.Features.Dice.Common.DiceItemType.Normal, 3) } });
                rewards.Add(new RewardModel { Event = RewardEvent.DiceBuyRound, Type = RewardType.DiceRolls, Amount = 1,
                    Options = new RewardOptionsModel { Dice = new DiceOptionsModel(1, "classic", BB.Features.Dice.Common.DiceItemType.Big, 5) } });
                var context = new RoundSummaryContext(null, null, null, null, null, null);

                var states = room.Scope.Resolve<IEnumerable<BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.IRoundSummaryStatesSetFactory>>()
                    .SelectMany(f => f.Create(context)).ToList();

                Assert.IsType<BB.Bingo.RoomModules.Dice.RoundSummary.DiceProgressState>(Assert.Single(states));
                Assert.Empty(context.Errors);
            }
        }

        /// <summary>The room with the round summary, where the player plays the given rounds, each ended by the server's round result.</summary>
        private static async Task PlayRoundsAsync(int rounds, Action<BingoScope, List<string>, RanksStateView> check, long coins = 0)
        {
            var server = new RoomServer();
            var ranksView = new RanksStateView();
            var game = new BB.Features.Communication.GameSession
            {
                UserProfile = new BB.Features.User.Models.UserProfileModel { UserId = "7" },
                UserInventory = new BB.Features.User.Models.UserInventoryModel { LevelInfo = new BB.Features.User.Models.LevelInfoModel() },
                GameInfo = new BB.Features.Models.GameInfoModel(),
                CityLevels = new Dictionary<int, CityProgressModel>(),
                Collections = new Dictionary<int, BB.Features.Models.Collections.Collection> { [1] = new BB.Features.Models.Collections.Collection(1, new BB.Features.Models.Collections.CollectionItem[0]) }
            };
            var city = Defaults<ICityFacade>.With(("TiersInfo", Defaults<ITiersInfo>.With(("GetCurrentTier", Defaults<ITier>.With(("GetCurrentCityLevel", new CityLevelInfo()))))),
                ("City", new CityModel { Id = 1, Name = "Test City" }));
            // The round's rewards the server sent, as the game's rewards handling keeps them: places 5 and 9, and the ranks' XP.
            var rewards = new BB.Features.Rewards.RewardsRepository(Defaults<BB.Utils.IThreadGuard>.Create());
            rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.Rank, Amount = 9 });
            rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.Rank, Amount = 5 });
            rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.BingoXp, Amount = 40 });
            if (coins > 0) rewards.Add(new RewardModel { Event = RewardEvent.Round, Type = RewardType.Coins, Amount = coins });
            using (var room = new BingoScope(server, b =>
            {
                // The round summary and the ranks (whose state the summary plays) as BingoModules composes them.
                new RoundSummaryModule().Load(b);
                new RanksModule(Defaults<IDeviceInfo>.Create()).Load(b);
                new BB.Features.RoundResults.Composition.RoundResultViewComponentsModule().Load(b);
                b.RegisterInstance(game);
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => city, game));
                b.RegisterInstance<BB.Features.Rewards.IRewardsRepository>(rewards);
                b.RegisterDelegate<IUiFactory>(c => new SummaryViews(c.Resolve<Game>(), ranksView));
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsManager>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsHandler>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardsDispatcher>.Create());
                b.RegisterInstance(Defaults<ICityProgressHandler>.Create());
                b.RegisterInstance(Defaults<BB.Features.WheelOfOffers.Infra.IWheelOfOffersDataProvider>.Create());
                // No featured-system config has come from the server: the round's instrumentation is off.
                b.RegisterInstance(Defaults<BB.Features.FeaturedSystem.IFeaturedSystemGameConfigs>.With(("SummaryEndInstrumentationConfig",
                    new BB.Features.FeaturedSystem.GameConfigEntity<BB.Features.FeaturedSystem.SummaryEndInstrumentationConfig>("SummaryEndInstrumentationConfig", null, null))));
                b.RegisterInstance(Defaults<BB.Features.Sharing.ICollectionSharingCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsUpdateProcessor>.Create());
                b.RegisterInstance(Defaults<BB.Features.CollectionPass.Common.IHandleCollectionPassRewardsCommand>.Create());
                b.RegisterInstance(Defaults<IShowPopupCommand>.Create());
                // The wheel of offers' progress and the chef's ingredients (their room modules are not loaded here) and the game's reward views.
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.IWheelOfOffersProgressAnimator>.Create());
                b.RegisterInstance(Defaults<BB.Features.Chef.External.RoomModule.RoundSummary.IRoundSummaryChefIngredientRewardsFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.ICollectionItemViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Feed.IFeedpostSharingCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.Popups.Tiers.IOpenCityTierCollectionPopupCommand>.Create());
                b.RegisterInstance<Func<int, ICityFacade>>(id => city);
                // The player's collections, kept outside the room: none is shown here.
                b.RegisterInstance(Defaults<BB.Features.Inventory.CollectionItems.ICollectionItemsDataRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.CollectionItems.ICollectionItemsTableModelsFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.CollectionItems.ICollectionItemsViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Stars.IStarsProgressViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Inventory.Levels.ILevelInfoRepository>.Create());
                b.RegisterInstance(Defaults<BB.Features.Communication.StaticData.IStaticDataRepository>.Create());
                // The game's remote art and server calls: no download starts and no call is made here.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Api.IRoundSummaryApi>.Create());
                // The game's flow units, run as the game's infrastructure runs them.
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
            }))
            {
                room.Game.Initialize();
                room.Game.AddComponent(room.Canvas);
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var summary = new List<string>();
                events.Room.RoundSummary.Started.Subscribe(() => summary.Add("started"));
                events.Room.RoundSummary.Completed.Subscribe(() => summary.Add("completed"));
                var viewContext = new ViewContext(room.Canvas, new NavigationStack(), new BB.Utils.ThreadGuard(new Monosyne.Threading.CurrentThreadEnvironment()),
                    new EventStream.EventStream(null, null, new EventStream.EventStreamSettings(), null), Defaults<BB.UI.ShowingBehavior.IShowingBehaviorManager>.Create());

                // The room's module lifecycle opens the round summary module by its id, as it does for every module.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).WithContext(viewContext).Build();
                root.Start();
                var create = room.Scope.Resolve<ICreateControllerCommand>();
                // The city's modules as the server sends them with the room: the summary's options are collected.
                var modules = room.Scope.Resolve<IModulesCollector>().Collect(new BB.Features.Communication.Authentication.Dto.CityModuleDto()).Select(m => m.Id).ToArray();
                Assert.Contains("round_summary_options", modules);
                // The cards module's summary state, as the cards module puts it up at its start, before the summary module is opened (the summary's state machine takes the state factories when it is made).
                room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>().RegisterItemFor(
                    "BingoCardsSummaryPriority", BB.Bingo.Room.Common.PriorityService.PrioritySets.BingoCardsSummaryRegistrationPriority.Default);
                room.Scope.Resolve<BB.Bingo.RoomBasis.BingoCards.RoundSummary.IBingoCardsStateFactoryRegistrationCommand>().Execute();
                await create.CreateAndAddController<ModuleBehaviorController, ModuleBehaviorController.Parameters>(
                    root, new ModuleBehaviorController.Parameters("round_summary_options"), null, viewContext, room.Canvas).LoadAsync(CancellationToken.None);
                // The end-round flow's next-tier step, as the round module puts it up at its start.
                room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>().RegisterItemFor(
                    "ShowNextTierPopup", BB.Bingo.Room.Common.PriorityService.PrioritySets.ShowNextTierPriority.Default);

                for (var round = 1; round <= rounds; round++)
                {
                    // The player's round starts, then ends with the server's round result.
                    events.Room.UserRoundStarting.Raise();
                    var result = room.Scope.Resolve<IRoundResultDataConverter>().ConvertToModel(new RoundRewardsDto { round_id = "round-" + round });
                    var ended = create.CreateAndAddControllerAsync<EndRoundFlowController, EndRoundFlowController.Parameters, Monosyne.Unit>(
                        root, new EndRoundFlowController.Parameters(new UserRoundModel(new BB.Bingo.RoomBasis.BingoCards.Card.Common.Models.BingoRoundDataModel()), result), null, null, viewContext, null, null, CancellationToken.None);

                    var started = DateTime.UtcNow;
                    while (!ended.IsCompleted && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
                    {
                        room.Game.Tick(TimeSpan.FromMilliseconds(50));
                        await Task.Delay(5);
                    }
                }

                check(room, summary, ranksView);
                root.Dispose();
            }
        }

        /// <summary>The summary's ranks state as the room shows it (its scene is not part of the game's code): it keeps the places it shows.</summary>
        private sealed class RanksStateView : IBingoRanksStateView
        {
            public long[] Shown;
            /// <summary>The summary screen the ranks are shown on.</summary>
            public ControlNode Screen;
            /// <summary>The summary screen's reward counter.</summary>
            public BitmapTextNode Counter;
            public ContainerNode Content { get; set; }
            public event Action CollectButtonClicked = () => { };
            public event Action ShareButtonClicked = () => { };
            public Task ShowRanksAsync(long[] ranks) { Shown = ranks; return Task.CompletedTask; }
            public Task HideRanksAsync() => Task.CompletedTask;
            public Task HideRankRewardsAsync() => Task.CompletedTask;
            public Task ShowShareButtonsAsync(CancellationToken token) => Task.CompletedTask;
            public Task HideShareButtonAsync(CancellationToken token) => Task.CompletedTask;
            public bool TryGetCollectionSize(out Size size) { size = default; return false; }
            public void SetTimeScale(float timeScale) { }
            public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point) { point = default; return false; }
            public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point) { point = default; return false; }
            public bool IsDisposed => false;
            public void Dispose() { }
            public T AddOwnership<T>(T obj) where T : IDisposable => obj;
            public T RemoveOwnership<T>(T obj) where T : IDisposable => obj;
        }

        /// <summary>The game's view factory with the summary screen (a blank control with one reward counter) and its ranks state; any other view is a blank stand-in on a blank node.</summary>
        private sealed class SummaryViews : IUiFactory
        {
            private readonly Game _game;
            private readonly RanksStateView _ranks;

            public SummaryViews(Game game, RanksStateView ranks)
            {
                _game = game;
                _ranks = ranks;
                _ranks.Content = new ContainerNode(game);
            }

            public TView Create<TView>(bool initialize = true) where TView : IContentView
            {
                if (typeof(TView) == typeof(IBingoRanksStateView)) return (TView)(object)_ranks;
                if (typeof(TView) == typeof(IRoundSummaryView)) return (TView)(object)Defaults<IRoundSummaryView>.With(("Content", _ranks.Screen = new ControlNode(_game)),
                    ("CurrentStateView", Defaults<BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views.IRoundSummaryStateView>.With(("Content", new ContainerNode(_game)))), ("AnnounceRewardAnimationObject", new ControlNode(_game)),
                    ("GetComponent", Defaults<BB.Features.RoundResults.View.Components.IRewardRoundResultViewComponent>.With(("RewardTextNode", _ranks.Counter = new BitmapTextNode(_game)))));
                // Any other view: a blank stand-in on a blank node (the reward views the summary flies).
                return (TView)typeof(Defaults<>).MakeGenericType(typeof(TView)).GetMethod("With")
                    .Invoke(null, new object[] { new[] { ("Content", (object)new ControlNode(_game)), ("Placeholder", new ControlNode(_game)) } });
            }
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => Create<TView>(initialize);
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(initialize); return true; }
        }

        /// <summary>
        /// The VIP XP step of the round summary takes the icon out of its state view and hands it to the fly view: the icon
        /// stays whole for the fly animation.
        /// </summary>
        [Fact]
        public void The_vip_xp_icon_taken_from_the_state_view_stays_whole_for_the_fly_view()
        {
            var game = new TestGame();
            var root = new ControlNode(game);
            root.AddChild(new ContainerNode(game) { Id = "vip_xp_ph" });
            root.AddChild(new TextRendererNode(game) { Id = "tf_vip_xp_text" });
            var stateView = new BB.Bingo.RoomModules.VipXp.RoundSummary.Views.VipXpStateView(root, null);
            var icon = new BB.Features.Resources.Remote.RemoteResourceContentView(new ContainerNode(game), null);
            stateView.SetIcon(icon);

            stateView.RemoveIcon(icon);

            Assert.False(icon.Content.IsDisposed);
        }
    }
}
