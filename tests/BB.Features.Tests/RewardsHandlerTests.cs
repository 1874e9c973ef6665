/*
 * Runs RewardsHandler through the real rewards, level-up, visit-animator and showing-behaviour
 * modules in an Autofac container. Its popups close themselves once shown, and the player's
 * inventory writes each given reward as text. HandleAsync seeds the rewards repository, starts a
 * root controller, runs one handler call and ticks the game until that call ends. It returns three
 * things: the screens shown, the rewards given and the rewards still stored, and each case
 * compares these against expected lists. A separate case drives RewardsManager directly to check
 * boost activation, including a boost nested inside a container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Composition;
using BB.Features.Feed;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Rewards.Composition;
using BB.Features.Rewards.Views;
using BB.Features.Stars;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.Features.VisitAnimator;
using BB.Features.VisitAnimator.View;
using BB.UI.ShowingBehavior;
using BB.Utils;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class RewardsHandlerTests
    {
        /// <summary>The level-up popup; once shown, the player collects.</summary>
        private class LevelUpScreen : Popup<LevelUpPopupResult>, ILevelUpPopup
        {
            /// <summary>
            /// Holds whatever SetLevels last received; nothing here reads it back.
            /// </summary>
            public LevelUpPopupLevelsModel Levels;

            public LevelUpScreen(Game game, List<string> screens) : base(new ContainerNode(game), null)
            {
                // The entry is written at construction, so each level-up popup the container
                // creates adds exactly one "level up" to the screen list.
                screens.Add("level up");
                // Gives every LevelUpPopupReward value a fly-from node, so RewardFlyFromNodes has
                // an entry for any key asked for.
                foreach (LevelUpPopupReward reward in Enum.GetValues(typeof(LevelUpPopupReward)))
                    FlyFrom[reward] = new ContainerNode(game);
                // ExecuteSynchronously raises CollectClicked with Continue as soon as the popup
                // has shown, without waiting for another scheduled step; this is how the player's
                // collect click happens.
                WaitUntilShowedAsync().ContinueWith(_ => CollectClicked(this, LevelUpPopupResult.Continue), TaskContinuationOptions.ExecuteSynchronously);
            }

            private readonly Dictionary<LevelUpPopupReward, ContainerNode> FlyFrom = new Dictionary<LevelUpPopupReward, ContainerNode>();
            /// <summary>
            /// Both events start with an empty handler, so raising them, as the constructor does,
            /// works even when no subscriber is attached.
            /// </summary>
            public event Action<ILevelUpPopup, LevelUpPopupReward> RewardShown = (p, r) => { };
            public event Action<ILevelUpPopup, LevelUpPopupResult> CollectClicked = (p, r) => { };
            public LevelUpPopupConfig Config { get; } = new LevelUpPopupConfig();
            public IReadOnlyDictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>> RewardViews { get; private set; }
            public IReadOnlyDictionary<LevelUpPopupReward, ContainerNode> RewardFlyFromNodes => FlyFrom;
            public IReadOnlyDictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView> StarsViews { get; } = new Dictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView>();
            public int RewardsWithStarsCount => 0;
            public void SetLevels(LevelUpPopupLevelsModel levels) => Levels = levels;
            public void ShowChests() { }
            public Task AnimateChestsAsync() => Task.CompletedTask;
            public Task HideCollectButtonAsync() => Task.CompletedTask;
            public Task ShowRewardAsync(LevelUpPopupReward key, long value) => Task.CompletedTask;
            public void SetStarsViews(IReadOnlyList<ILevelUpPopupWidgetStarsView> stars) { }
            public void HideShareCheckBox() { }
            public Task WaitCloseDelayAsync() => Task.CompletedTask;

            /// <summary>
            /// Stores the four view lists under their matching reward keys; a call replaces any
            /// earlier dictionary.
            /// </summary>
            public void SetRewardViews(IReadOnlyList<IFlyView> coins, IReadOnlyList<IFlyView> credits, IReadOnlyList<IFlyView> powerups, IReadOnlyList<IFlyView> statusPoints) =>
                RewardViews = new Dictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>>
                {
                    [LevelUpPopupReward.Coins] = coins, [LevelUpPopupReward.Credits] = credits,
                    [LevelUpPopupReward.Powerups] = powerups, [LevelUpPopupReward.StatusPoints] = statusPoints
                };
        }

        /// <summary>The collected gifts' popup; the player continues once it is shown.</summary>
        private class GiftsScreen : Popup<bool>, ICollectRewardsPopup
        {
            public GiftsScreen(Game game, List<string> screens) : base(new ContainerNode(game), null)
            {
                // Once shown, the popup writes one line, "Title: section, section", and closes
                // with true. For example, a title of "Gifts Collected!" with sections "500 Coins"
                // and "30 Credits" gives "Gifts Collected!: 500 Coins, 30 Credits".
                WaitUntilShowedAsync().ContinueWith(_ =>
                {
                    screens.Add($"{Title}: {string.Join(", ", Sections)}");
                    DoClose(true);
                }, TaskContinuationOptions.ExecuteSynchronously);
            }

            private readonly List<string> Sections = new List<string>();
            /// <summary>
            /// The getter is private because only the screen line at showing time reads the title.
            /// </summary>
            public string Title { private get; set; }
            /// <summary>
            /// A single-icon section is recorded by its first description; the icon and the second
            /// description are dropped.
            /// </summary>
            public void CreateSingleIconSection(RewardsSectionType sectionType, IContentView icon, string firstDescription, string secondDescription = null) => Sections.Add(firstDescription);
            /// <summary>
            /// A multi-icon section is recorded only as its icon count, for example "3 icons".
            /// </summary>
            public void CreateMultipleIconsSection(RewardsSectionType preferredSectionType, List<IContentView> icons) => Sections.Add($"{icons.Count} icons");
        }

        /// <summary>The features' commands the handler takes (but the popup command and the given ones), each refusing any call.</summary>
        internal static void RefuseFeatureCommands(Ioc.ContainerBuilder builder, params Type[] taken)
        {
            // Reads the parameter types of RewardsHandler's first reflected constructor and keeps
            // the generic ones, taking their first type argument. It drops the given types and
            // IShowPopupCommand, then registers for each remaining type an Answers.Refusing object
            // with no answers, built by reflection through MakeGenericMethod.
            foreach (var type in typeof(RewardsHandler).GetConstructors()[0].GetParameters().Select(p => p.ParameterType)
                         .Where(t => t.IsGenericType).Select(t => t.GetGenericArguments()[0])
                         .Except(taken.Append(typeof(IShowPopupCommand))))
                builder.RegisterInstance(type, typeof(Answers).GetMethod(nameof(Answers.Refusing)).MakeGenericMethod(type)
                    .Invoke(null, new object[] { Array.Empty<(string, object)>() }));
        }

        /// <summary>
        /// The game's reward parts (the rewards and level-up modules, the showing behaviour) in the signed-in scope; the
        /// player's inventory notes what each claimed reward gave.
        /// </summary>
        private static async Task<(List<string> Screens, List<string> Given, RewardModel[] Stored)> HandleAsync(
            Func<IRewardsHandler, ControllerBase, Task> handle, params RewardModel[] stored)
        {
            // Builds a fresh game, screen list and given list on each call, so one case's popups
            // and claims never appear in another's results.
            var game = new AgeGateTests.TestGame();
            var screens = new List<string>();
            var given = new List<string>();
            // Returns an answer that appends the label followed by the call's arguments, separated
            // by spaces: SetLevel(12) writes "level 12", and GiveStars(7, 3) writes "stars 7 3".
            Func<object[], object> Give(string what) => args => { given.Add($"{what} {string.Join(" ", args)}"); return null; };
            // The session's level 12, up from 11, matches the level reward used in the level-up
            // case.
            var session = new GameSession { UserInventory = new UserInventoryModel { LevelInfo = new LevelInfoModel { Level = 12, PreviousLevel = 11 } } };
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // The four feature modules are loaded first, and the registrations after them
                // supply what those modules need from outside.
                new RewardsModule().Load(builder);
                new BB.Features.LevelUp.Composition.LevelUpModule().Load(builder);
                new BB.Features.VisitAnimator.Composition.VisitAnimatorModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(session);
                builder.RegisterInstance(new AuthenticatedSession(default, false, default, default, false, false, false, false, false, false, false, false));
                // Gradual unlock reports active for any level question.
                builder.RegisterInstance(Answers.Of<IGradualUnlockAtLevelFacade>(("IsActive", true)));
                // Each inventory area answers its give call by writing a labelled line, so the
                // given list shows, in order, which dispatcher received which values.
                builder.RegisterInstance(Answers.Of<IUserInfoEventDispatcher>(
                    ("Experience", Answers.Of<IExperienceEventDispatcher>(("SetLevel", Give("level")), ("Give", Give("xp")))),
                    ("Coins", Answers.Of<ICoinsEventDispatcher>(("Give", Give("coins")))),
                    ("Credits", Answers.Of<ICreditsEventDispatcher>(("Give", Give("credits")))),
                    ("CityTickets", Answers.Of<ICityTicketEventDispatcher>(("Give", Give("ticket")))),
                    ("StarsProgress", Answers.Of<IStarsProgressEventDispatcher>(("GiveStars", Give("stars"))))));
                builder.RegisterInstance(Answers.Of<IThreadGuard>());
                // Each resolve builds a new popup bound to this call's game and screen list;
                // ExternallyOwned keeps the container from disposing them.
                builder.RegisterDelegate<ILevelUpPopup>(c => new LevelUpScreen(game, screens)).ExternallyOwned();
                builder.RegisterDelegate<ICollectRewardsPopup>(c => new GiftsScreen(game, screens)).ExternallyOwned();
                builder.RegisterDelegate<IRewardItemContentView>(c => new RewardItemContentView(new ContainerNode(game))).ExternallyOwned();
                // Resource creation, UI factory and overlay helpers come from the level-up and
                // age-gate cases and resolve through the same container.
                builder.RegisterDelegate<ICreateResourceCommand>(c => new LevelUpTests.ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                // The top panel's widgets the level-up's coins and credits fly to are not on this screen.
                builder.RegisterInstance(Answers.Of<IVisitAnimator<ICoinsWidgetView>>());
                builder.RegisterInstance(Answers.Of<IVisitAnimator<BB.Features.TopPanel.Widgets.Credits.Views.ICreditsWidgetView>>());
                builder.RegisterInstance(Answers.Of<IFeedpostSharingCommand>());
                builder.RegisterInstance(Answers.Of<IStaticDataRepository>());
                // The reward views of other features (albums, chef, dice...): none of their rewards come here.
                foreach (var type in typeof(RewardViewFactory).GetConstructors()[0].GetParameters().Select(p => p.ParameterType)
                             .Where(t => t.IsInterface && t != typeof(IUiFactory)))
                    builder.RegisterInstance(type, typeof(Answers).GetMethod(nameof(Answers.Of)).MakeGenericMethod(type)
                        .Invoke(null, new object[] { Array.Empty<(string, object)>() }));
                // The features whose rewards do not come here (achievements, albums, chef, elite...): any call fails the test.
                RefuseFeatureCommands(builder, typeof(BB.Features.LevelUp.IHandleLevelUpCommand), typeof(IShowGiftsCollectedCommand));
                // The root registrations must be built before OpenScope, which adds the per-scope
                // ones.
                builder.Build();

                // The "Authenticated" scope adds the popup command and controller creation, so
                // popups resolve where the signed-in parts live.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // The repository is resolved from the scope and filled before the handler
                    // runs, so the handler and the returned Stored list see the same instance.
                    var repository = scope.Resolve<IRewardsRepository>();
                    foreach (var reward in stored) repository.Add(reward);
                    // Initialize runs before any component is added, and the canvas is attached
                    // before the root controller is built on it.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    // The root controller started here is the parent the handler shows its popups
                    // from.
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    // The handling task is not awaited at once, because popups show only as the
                    // game ticks; TickUntil advances frames until the task has ended.
                    var handling = handle(scope.Resolve<IRewardsHandler>(), root);
                    await AgeGateTests.TickUntil(game, () => handling.IsCompleted);
                    // Checking completion before the await makes an unfinished handling fail here
                    // instead of being awaited.
                    Assert.True(handling.IsCompleted);
                    await handling;
                    // List() after handling gives the rewards no step claimed; an empty array
                    // means every stored reward was taken.
                    return (screens, given, repository.List().ToArray());
                }
            }
        }

        [Fact]
        public void A_claimed_boost_is_activated_once_and_a_boost_from_a_container_at_claim_finish()
        {
            var activated = new List<BB.Features.Boosts.Models.BoostType>();
            // Boosts answer Activate by recording the BoostModel's type, so activated lists each
            // activation in order.
            var boosts = Answers.Of<BB.Features.Boosts.IBoostsEventDispatcher>(("Activate", (Func<object[], object>) (args => { activated.Add(((BB.Features.Boosts.Models.BoostModel) args[0]).Type); return null; })));
            var repository = new RewardsRepository(Answers.Of<IThreadGuard>());
            repository.Add(new RewardModel { Id = 1, Event = RewardEvent.Gift, Type = RewardType.DoubleDiceBoost, Options = new RewardOptionsModel() });
            // Reward 2 is a container whose Options.Rewards holds reward 3, a Balloons boost,
            // which is claimed together with its container.
            repository.Add(new RewardModel { Id = 2, Event = RewardEvent.Gift, Type = RewardType.RewardContainer, Options = new RewardOptionsModel
                { Rewards = new[] { new RewardModel { Id = 3, Event = RewardEvent.Gift, Type = RewardType.BalloonsBoost, Options = new RewardOptionsModel() } } } });

            // RewardsManager runs with a real repository and dispatcher and no pre-dispatch
            // processors, so the dispatcher alone decides when each boost is activated.
            new RewardsManager(repository, new RewardsDispatcher(Answers.Of<IUserInfoEventDispatcher>(("Boosts", boosts)), Array.Empty<IRewardPreDispatchProcessor>()))
                .ClaimAll(RewardEvent.Gift);

            // Each boost appears exactly once: the direct DoubleDice first and the container's
            // Balloons after it.
            Assert.Equal(new[] { BB.Features.Boosts.Models.BoostType.DoubleDice, BB.Features.Boosts.Models.BoostType.Balloons }, activated);
        }

        [Fact]
        public async Task A_level_up_in_the_lobby_opens_the_level_up_popup_which_claims_the_level_and_its_rewards()
        {
            var level = new RewardModel { Id = 1, Event = RewardEvent.LevelUp, Type = RewardType.Level, Amount = 12 };
            var coins = new RewardModel { Id = 2, Event = RewardEvent.LevelUp, Type = RewardType.Coins, Amount = 500 };

            // As the lobby's level-up step asks for it.
            var (screens, given, stored) = await HandleAsync((handler, lobby) => handler.HandleAsync(lobby, RewardEvent.LevelUp), level, coins);

            Assert.Equal(new[] { "level up" }, screens);
            // The level reward becomes SetLevel(12) and the coins reward becomes Give(500), in
            // that order.
            Assert.Equal(new[] { "level 12", "coins 500" }, given);
            Assert.Empty(stored);
        }

        [Fact]
        public async Task Several_rewards_show_the_gifts_collected_popup_and_are_claimed()
        {
            var rewards = new[]
            {
                new RewardModel { Id = 1, Event = RewardEvent.Gift, Type = RewardType.Coins, Amount = 500 },
                new RewardModel { Id = 2, Event = RewardEvent.Gift, Type = RewardType.Credits, Amount = 30 }
            };

            // The same rewards are stored and passed to the handler, so claiming them must empty
            // the repository.
            var (screens, given, stored) = await HandleAsync((handler, root) => handler.HandleAsync(root, rewards), rewards);

            // Both rewards land in one gifts popup whose sections read "500 Coins" and "30
            // Credits".
            Assert.Equal(new[] { "Gifts Collected!: 500 Coins, 30 Credits" }, screens);
            Assert.Equal(new[] { "coins 500", "credits 30" }, given);
            Assert.Empty(stored);
        }

        [Fact]
        public async Task The_lobbys_city_unlock_claims_the_tickets_and_stars_and_leaves_what_no_step_took_stored()
        {
            var rewards = new[]
            {
                new RewardModel { Id = 1, Event = RewardEvent.LevelUp, Type = RewardType.RoomTicket, ItemId = 7 },
                new RewardModel { Id = 2, Event = RewardEvent.LevelUp, Type = RewardType.Stars, Amount = 3, Options = new RewardOptionsModel { CityId = 7 } },
                new RewardModel { Id = 3, Event = RewardEvent.LevelUp, Type = RewardType.Coins, Amount = 500 }
            };

            var (screens, given, stored) = await HandleAsync((handler, lobby) =>
                handler.HandleAsync(lobby, new long[] { 1, 2, 3 }, RewardsHandlerSettings.LobbyCityUnlockRewardsHandlerSettigns), rewards);

            Assert.Empty(screens);
            // The ticket is given by its ItemId 7, and the stars by city 7 with amount 3.
            Assert.Equal(new[] { "ticket 7", "stars 7 3" }, given);
            // The coins reward is left untaken by the city-unlock steps, so it alone stays stored.
            Assert.Equal(new[] { rewards[2] }, stored);
        }
    }
}
