/*
 * Runs the chef feature through its Autofac modules, with IChefApi answered by a DispatchProxy
 * that logs each call and returns preset DTOs parsed from one relaxed JSON restaurant answer.
 * Compose builds the data and cook commands over a caller's ChefSession in a "Chef" scope, and the
 * tests read that session afterwards. RunChefAsync loads the full ChefModule, opens
 * "Authenticated" and "Chef" scopes, and runs ChefController until done; the popup frame closes
 * itself once shown, and the page scene is passed in. The other tests build single controllers,
 * presenters and views directly. They check scene-node states, view models handed to table
 * components, music pause and resume, and which late header load gets attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.DisplayingRewardsRepository;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Composition;
using BB.Features.Chef.External.Composition;
using BB.Features.Composition;
using BB.Features.Resources;
using BB.Utils;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.FoodieMain.Menu;
using BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea;
using BB.Features.Chef.Popup.FoodieMain.Menu.Item;
using BB.Features.Chef.Popup.Pantry.IngredientsTable;
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Assets;
using BB.Commands;
using BB.UI.ShowingBehavior;
using EventStream;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedSystem.Features;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using BB.Features.Views.Generic;
using BB.Controllers;
using Core;
using Ioc;
using Ioc.Autofac;
using Monosyne.Threading;
using Monosyne.Scene.V3.Widgets;
using Core;
using Newtonsoft.Json;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class ChefTests
    {
        /// <summary>The server's answers to the chef calls the jobs make.</summary>
        private class Server : DispatchProxy
        {
            /// <summary>
            /// Each call as its name plus ToString of its arguments joined by commas. A
            /// GetDataAsync call for chef 5 gives "GetDataAsync(5)", and an enum argument prints
            /// its name, as in "CookAsync(5,10,RoomTip)".
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Returned as a completed task by GetDataAsync; a test that never sets it gets a task
            /// whose result is null.
            /// </summary>
            public ChefGetDataResponseDto Data;
            public ChefCookResponseDto Cooked;

            protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
            {
                // The call is logged before the switch, so an unsupported call also shows in Calls
                // before it throws.
                Calls.Add(method.Name + "(" + string.Join(",", args) + ")");
                switch (method.Name)
                {
                    case nameof(IChefApi.GetDataAsync): return Task.FromResult(Data);
                    case nameof(IChefApi.CookAsync): return Task.FromResult(Cooked);
                    // Any other API member throws NotSupportedException, so a job that calls more
                    // of the API than expected fails.
                    default: throw new NotSupportedException(method.Name);
                }
            }
        }

        /// <summary>A restaurant of one category with two dishes; the player holds 3 tomatoes and 1 cheese.</summary>
        private const string DataAnswer = @"{
  status: 'Open',
  restaurantConfig: { id: 5, name: 'Bistro',
    ingredients: [ { id: 1, name: 'tomato', dishesIds: [10, 11] }, { id: 2, name: 'cheese', dishesIds: [11] } ],
    categories: [ { id: 100, setId: 0, name: 'Starters', dishes: [
      { id: 10, name: 'salad', order: 1, ingredients: [ { id: 1, amountToCook: 2 } ] },
      { id: 11, name: 'pizza', order: 2, ingredients: [ { id: 1, amountToCook: 1 }, { id: 2, amountToCook: 2 } ] } ] } ],
    categorySets: [] },
  restaurant: { id: 5, completionProgress: 0, completionState: 'Regular', tutorialSteps: [], latestUnlockedCategoryId: 100,
    ingredients: [ { id: 1, amount: 3 }, { id: 2, amount: 1 } ],
    categories: [ { id: 100, cookState: 'ready_to_cook', unlocked: true, visible: true, dishes: [
      { id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100 },
      { id: 11, amount: 0, cookState: 'not_ready_to_cook', categoryId: 100 } ] } ] },
  chefConfig: { bannerIntervalMs: 5000, maxBingoMode: 1 },
  tier: { id: 2, tips: [] },
  hourlyChest: { locked: true },
  extraDishReward: { percent: 0, endTime: 0 },
  giftingLimitations: { ingredientSendAmount: 0, ingredientRequestAmount: 0 },
  leaderBoard: { currentChefPointsAmount: 40, nextTierPointsAmount: 100 },
  goldenPantry: { pantryPasses: [], tooltipsData: { featuredDockExpiration: {}, featuredDockReadyIn: {} }, popups: {} },
  featuredDockTopItem: { flag_type: 0, new_count: 0 }
}";

        /// <summary>The answer to cooking the salad: two tomatoes are used, the salad is cooked once and 50 credits are shown.</summary>
        private static string CookAnswer => DataAnswer
            .Replace("ingredients: [ { id: 1, amount: 3 }, { id: 2, amount: 1 } ]", "ingredients: [ { id: 1, amount: 1 }, { id: 2, amount: 1 } ]")
            .Replace("{ id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100 }", "{ id: 10, amount: 1, wasCooked: true, cookState: 'not_ready_to_cook', categoryId: 100 }")
            .Replace("leaderBoard: { currentChefPointsAmount: 40,", "leaderBoard: { currentChefPointsAmount: 55,")
            .Replace("  status: 'Open',", "  status: 'Open', displayingRewards: [ { type_id: 3, amount: 50, event_id: 70 } ],");

        /// <summary>The featured system's feature factory is left out of the build; these answers carry no features.</summary>
        private class NoFeatures : IFeatureFactory
        {
            /// <summary>
            /// Both members throw. The answers used here carry no features, so neither is expected
            /// to run.
            /// </summary>
            public BB.Features.FeaturedSystem.Features.Model.FeatureModel Create(BB.Features.FeaturedSystem.Dto.FeatureDto feature) => throw new NotSupportedException();
            public BB.Features.FeaturedSystem.Features.Model.RenderingModel CreateRenderingModel(BB.Features.FeaturedSystem.Dto.RenderingDto dto) => throw new NotSupportedException();
        }

        /// <summary>No error popup is expected on these paths.</summary>
        private class ErrorPopups : IShowErrorPopupCommand
        {
            /// <summary>
            /// An unexpected error path throws with its code, so the test fails rather than showing
            /// a popup.
            /// </summary>
            public Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = "", Action<IErrorPopup> configurePopup = null)
                => throw new InvalidOperationException("error popup " + errorCode);
        }

        /// <summary>The popup's page navigation, which the cook request needs only to close the chef after a failure.</summary>
        private class Navigation : IChefNavigationService
        {
            /// <summary>
            /// Counts CloseChef calls; the cook test expects zero.
            /// </summary>
            public int Closed;
            public Task<IOperationResult<IChefPopup>> OpenChefAsync(ControllerBase parentController, ChefLinkAction linkAction) => throw new NotSupportedException();
            public void NavigateToPage(ChefPage page) { }
            public void NavigateBack() { }
            public void CloseChef() => Closed++;
        }

        /// <summary>
        /// Builds the container for the data and cook commands over the given session. It loads
        /// ChefMetaModule and the main page module and registers what the other modules would. The
        /// caller owns the container and opens the "Chef" scope that the scoped registrations need.
        /// </summary>
        private static IContainer Compose(ChefSession session, IChefApi server, IChefNavigationService navigation)
        {
            IContainer container = new AutofacContainer();
            var builder = container.CreateBuilder();
            // The module is given the session, and the tests read the same session object to see
            // what the commands wrote into it.
            new ChefMetaModule(session).Load(builder);
            // The proxy is registered as IChefApi, so every server call the commands make reaches
            // the Server instance behind it.
            builder.RegisterInstance(server).As<IChefApi>();
            // What the tutorial, featured docks, inbox timers, style, rewards and featured system modules register.
            builder.Register<IChefTutorialStepsHolder, ChefTutorialStepsHolder>().InstancePerMatchingLifetimeScope("Chef");
            builder.Register<IChefTutorialStepsHandler, ChefTutorialStepsHandler>();
            builder.RegisterInstance<IFeaturedDocksBadgeDataRepository>(new FeaturedDocksBadgeDataRepository(new CurrentThreadEnvironment()));
            builder.RegisterInstance<IInboxTimersRepository>(new InboxTimersRepository());
            builder.RegisterInstance<IStyleUiConverter>(new StyleUiConverter(null));
            builder.RegisterInstance<IRewardConverter>(new RewardConverter(null, null, null));
            builder.RegisterInstance<IFeatureFactory>(new NoFeatures());
            // Each call of the registered function builds a new strategy builder with null
            // collaborators and no error converters.
            builder.RegisterDelegate<Func<INetworkExecutionStrategyBuilder>>(c => () =>
                new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
            // The main page's module registers the cook command (the page scope loads it).
            new BB.Features.Chef.Popup.Main.Composition.ChefMainPageModule().Load(builder);
            // Registered after the main page module, so an error popup reaching this point throws.
            builder.RegisterInstance<IShowErrorPopupCommand>(new ErrorPopups());
            builder.RegisterInstance<IChefNavigationService>(navigation);
            builder.Build();
            // The container is returned undisposed; callers dispose it with using.
            return container;
        }

        /// <summary>
        /// Loads the restaurant through the get-data command and checks what lands in the session.
        /// </summary>
        [Fact]
        public async Task Chef_composition_takes_the_dishes_ingredients_and_tier_points_the_popup_opens_with_from_the_servers_answer()
        {
            // Chef id 5 is the argument the command passes to GetDataAsync.
            var session = new ChefSession(5, FunctionalityType.Default);
            var server = DispatchProxy.Create<IChefApi, Server>();
            // DispatchProxy.Create returns the proxy typed as IChefApi; the object behind it is a
            // Server, reached by casting through object.
            var answer = (Server)(object)server;
            // Newtonsoft accepts the unquoted property names and single-quoted strings of the
            // answer.
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer);

            // The scope is disposed before the container, in reverse order of the usings.
            using (var container = Compose(session, server, new Navigation()))
            using (var chef = container.OpenScope("Chef"))
            {
                var updated = new List<ChefDataUpdatedEventMode>();
                // Subscribed before the command runs, so the event raised during ExecuteAsync is
                // captured.
                chef.Resolve<ChefEventAggregator>().ChefDataUpdated.Subscribe(updated.Add);

                var result = await chef.Resolve<IRequestChefGetDataCommand>().ExecuteAsync(null, CancellationToken.None);

                Assert.Equal(ChefApiCommandResult.Succeed, result.ApiCommandResult);
                // Exactly one server call, carrying the session's chef id.
                Assert.Equal(new[] { "GetDataAsync(5)" }, answer.Calls);
                Assert.Equal(new[] { ChefDataUpdatedEventMode.GetDataReceived }, updated);
                // Dish order follows the answer's order values, 1 for salad and 2 for pizza.
                Assert.Equal(new[] { "salad", "pizza" }, session.Restaurant.Categories.Single().Dishes.Select(d => d.Name));
                // Ingredients are keyed by id: tomato is id 1 with 3, cheese is id 2 with 1.
                Assert.Equal(3, session.Restaurant.AllIngredients[1].Amount);
                Assert.Equal(1, session.Restaurant.AllIngredients[2].Amount);
                Assert.Equal(2, session.UserTier.Id);
                // The tier id comes from tier, and the current points from
                // leaderBoard.currentChefPointsAmount.
                Assert.Equal(40, session.UserTier.CurrentPoints);
            }
        }

        /// <summary>
        /// Loads the restaurant, cooks the salad, and checks that the session and the displaying
        /// rewards follow the cook answer.
        /// </summary>
        [Fact]
        public async Task Cooking_a_dish_takes_the_ingredients_and_points_of_the_servers_answer_and_keeps_its_reward_for_display()
        {
            var session = new ChefSession(5, FunctionalityType.Default);
            var server = DispatchProxy.Create<IChefApi, Server>();
            var answer = (Server)(object)server;
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer);
            // The cook answer drops tomatoes from 3 to 1 (the salad takes 2), sets the salad's
            // amount to 1 with wasCooked, raises points from 40 to 55, and adds one displaying
            // reward of type 3, amount 50.
            answer.Cooked = JsonConvert.DeserializeObject<ChefCookResponseDto>(CookAnswer);

            var navigation = new Navigation();
            using (var container = Compose(session, server, navigation))
            using (var chef = container.OpenScope("Chef"))
            {
                // Data must be loaded first so the restaurant exists before cooking.
                await chef.Resolve<IRequestChefGetDataCommand>().ExecuteAsync(null, CancellationToken.None);
                var started = 0;
                var updated = new List<ChefDataUpdatedEventMode>();
                var events = chef.Resolve<ChefEventAggregator>();
                // Subscribed after the get-data call, so its GetDataReceived event is not counted
                // and updated sees only the cook's event.
                events.CookingStarted.Subscribe(() => started++);
                events.ChefDataUpdated.Subscribe(updated.Add);

                // Cooks dish 10, the salad, opened from a room tip.
                var result = await chef.Resolve<IRequestChefCookCommand>().ExecuteAsync(10, ChefDishOpenSource.RoomTip, null, CancellationToken.None);

                Assert.Equal(ChefApiCommandResult.Succeed, result);
                // The last call is the cook, with chef id, dish id and source in that order; the
                // get-data call came before it.
                Assert.Equal("CookAsync(5,10,RoomTip)", answer.Calls.Last());
                Assert.Equal(1, started);
                Assert.Equal(new[] { ChefDataUpdatedEventMode.CookDataReceived }, updated);
                var salad = session.Restaurant.AllDishes[10];
                Assert.Equal(1, salad.Amount);
                Assert.True(salad.WasCooked);
                // 3 - 2 = 1 tomato, taken from the answer and not computed by the client.
                Assert.Equal(1, session.Restaurant.AllIngredients[1].Amount);
                // 55 comes from the cook answer's leaderBoard, replacing the 40 loaded earlier.
                Assert.Equal(55, session.UserTier.CurrentPoints);
                // One reward is kept under ChefDishCooked. The test expects the answer's type_id 3
                // to become Credits.
                var shown = chef.Resolve<IChefDisplayingRewardsRepository>().Get(RewardEvent.ChefDishCooked).Single();
                Assert.Equal(RewardType.Credits, shown.Type);
                Assert.Equal(50, shown.Amount);
                // A successful cook does not close the chef.
                Assert.Equal(0, navigation.Closed);
            }
        }
        /// <summary>The chef popup's frame; the player closes it once it is shown.</summary>
        private class ChefScreen : Popup<Monosyne.Unit>, IChefPopup
        {
            /// <summary>
            /// Set by SetPage or SwapPages. It stays null when the controller never builds a page.
            /// </summary>
            public IChefPage Page;

            public ChefScreen(Monosyne.Game game) : base(new ContainerNode(game), null)
            {
                // Closes the popup with Unit.Nothing as soon as it has been shown, so a chef run
                // ends without a player.
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(Monosyne.Unit.Nothing));
            }

            public BB.Features.Infra.Coordinators.IMusicPlayback BackgroundMusicPlayback => null;
            public void SetPage(IChefPage view) => Page = view;
            /// <summary>
            /// No animation runs; the task is already complete.
            /// </summary>
            public Task PlayOpenAnimationAsync(bool playIntroSound) => Task.CompletedTask;
            public void SwapPages(IChefPage newView) => Page = newView;
        }

        /// <summary>
        /// Runs ChefController in the scope OpenChefCommand opens for chef 5 (the modules ChefRootModulesFactory picks
        /// for it) under ChefModule, on the engine stand-in, until it completes. The popup's frame and the page's nodes
        /// come from their scenes, which the stand-in has not: the test hands them in.
        /// </summary>
        private static async Task<OperationResult<ChefControllerResult>> RunChefAsync(Monosyne.Game game, IChefApi server, ChefLink link, ChefScreen screen, ContainerNode pageScene, Action<ContainerBuilder> chefViews = null)
        {
            // Disposed when the method returns, after both inner scopes.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChefModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Monosyne.Game>(game);
                builder.RegisterInstance(server).As<IChefApi>();
                builder.RegisterInstance<IFeaturedDocksBadgeDataRepository>(new FeaturedDocksBadgeDataRepository(new CurrentThreadEnvironment()));
                builder.RegisterInstance<IInboxTimersRepository>(new InboxTimersRepository());
                builder.RegisterInstance<IStyleUiConverter>(new StyleUiConverter(null));
                builder.RegisterInstance<IRewardConverter>(new RewardConverter(null, null, null));
                builder.RegisterInstance<IFeatureFactory>(new NoFeatures());
                builder.RegisterDelegate<Func<INetworkExecutionStrategyBuilder>>(c => () =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // An error popup on any of these paths throws.
                builder.RegisterInstance<IShowErrorPopupCommand>(new ErrorPopups());
                // What the analytics, featured system, tutorial, music, rewards and resources modules register; the
                // downloads find their content at hand.
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.Video.IVideoPlayerInstrumentationRegister>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.Video.IVideoPlayerAdditionalInstrumentationFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>());
                builder.RegisterInstance(Answers.Of<global::EventStream.IEventStream>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.Triggering.IFeaturedTriggeringSystem>());
                builder.RegisterInstance(Answers.Of<BB.Features.ErrorHandling.IErrorHandler>());
                builder.RegisterInstance(Answers.Of<BB.Features.Infra.Coordinators.IMusicCoordinator>());
                // Every download answers true at once.
                builder.RegisterInstance(Answers.Of<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>(("DownloadAsync", Task.FromResult(true))));
                builder.RegisterInstance(Answers.Of<BB.Features.Resources.Remote.IRemoteResourceManager>());
                builder.RegisterInstance(new RemoteResources.ProgressReporter<string>());
                builder.RegisterInstance(Answers.Of<BB.Features.Tutorial.Steps.ITutorialStepsRepository>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeatureFlags.IFeatureFlagsFacade>());
                builder.RegisterInstance(Answers.Of<IInboxTimersFacade>());
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.IRewardsManager>());
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.IRewardsHandler>());
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>());
                builder.RegisterInstance(Answers.Of<BB.Features.VisitAnimator.IVisitAnimator<BB.Features.TopPanel.Widgets.Credits.Views.ICreditsWidgetView>>());
                builder.RegisterInstance(new BB.Features.Communication.AuthenticatedSession(default, false, default, default, false, false, false, false, false, false, false, false));
                builder.RegisterInstance(new BB.Features.LoadingMonitoring.LoadingMonitoringEventAggregator());
                builder.RegisterInstance<IThreadGuard>(new ThreadGuard(new CurrentThreadEnvironment()));
                // A dynamic config parsed from an empty stream.
                builder.RegisterInstance(global::DynamicConfig.DynamicConfigFactory.CreateConfig(new DynamicConfigTokenizer.YML.YmlDynamicConfigTokenizer(), new System.IO.MemoryStream(new byte[0]))).As<global::DynamicConfig.IDynamicConfig>();
                // Whatever resolves a ContainerNode gets this scene. ExternallyOwned keeps the
                // container's disposal from disposing the test's nodes.
                builder.RegisterInstance(pageScene).ExternallyOwned();
                builder.RegisterInstance(Answers.Of<Monosyne.Content.IHierarchicContentManager>());
                builder.RegisterDelegate<ICreateResourceCommand>(c => new LevelUpTests.ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                // Registrations tied to the "Authenticated" tag resolve only within this scope.
                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    // The game is initialised before the canvas is made and added to it.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The context gets its own navigation stack and an event stream built with
                    // nulls; the showing manager comes from the authenticated scope.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        authenticated.Resolve<IShowingBehaviorManager>());
                    var root = authenticated.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // Link for chef 5 with Default functionality and Unknown tabs; the other
                    // numbers are passed as they stand.
                    var action = new ChefLinkAction(link, 5, -1, -1, FunctionalityType.Default, ChefLeaderBoardTabType.Unknown, BannersPanelTabType.Unknown);
                    // The chef scope's builder receives the meta modules for a new chef 5 session,
                    // the screen as the popup, and the test's extra views last. The tests expect
                    // their added views to be the ones resolved.
                    using (var chef = authenticated.OpenScope("Chef", b =>
                    {
                        authenticated.Resolve<IChefRootModulesFactory>().CreateMeta(new ChefSession(5, FunctionalityType.Default)).ToList().ForEach(m => m.Load(b));
                        b.RegisterInstance<IChefPopup>(screen).ExternallyOwned();
                        chefViews?.Invoke(b);
                    }))
                    {
                        // The controller is created in the chef scope's container, under the root,
                        // with the test's context.
                        var running = authenticated.Resolve<ICreateControllerCommand>().CreateAndAddControllerAsync<ChefController, ChefControllerParameters, ChefControllerResult>(
                            root, new ChefControllerParameters(action, ChefOpenSource.FeaturedDock), viewContext: viewContext, container: chef);
                        await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                        // Checked before awaiting, so the result is read from a task that has
                        // already completed.
                        Assert.True(running.IsCompleted);
                        // Returned inside the usings, so both scopes and the container are
                        // disposed after the result is taken.
                        return await running;
                    }
                }
            }
        }

        /// <summary>
        /// A closed chef must end the run at once with the matching result.
        /// </summary>
        [Fact]
        public async Task Chef_popup_composed_by_the_chef_module_closes_at_once_when_the_servers_answer_says_the_chef_is_closed()
        {
            var game = new AgeGateTests.TestGame();
            var server = DispatchProxy.Create<IChefApi, Server>();
            var answer = (Server)(object)server;
            // Only the status changes, from 'Open' to 'Closed'.
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer.Replace("status: 'Open'", "status: 'Closed'"));
            var screen = new ChefScreen(game);

            var result = await RunChefAsync(game, server, ChefLink.OpenRestaurant, screen, new ContainerNode(game));

            Assert.True(result.IsCompleted);
            // ChefIsClosed, not the close result the self-closing screen gives.
            Assert.Equal(ChefControllerResult.ChefIsClosed, result.Result);
            // The run made one data call and nothing after it.
            Assert.Equal(new[] { "GetDataAsync(5)" }, answer.Calls);
            // No page was ever set, so the controller stopped before building one.
            Assert.Null(screen.Page);
        }

        [Fact]
        public async Task Chef_popup_composed_by_the_chef_module_opens_its_rules_page_with_the_chests_the_servers_answer_unlocks()
        {
            var game = new AgeGateTests.TestGame();
            var server = DispatchProxy.Create<IChefApi, Server>();
            var answer = (Server)(object)server;
            // The player's chest is at level 1 of 2.
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer.Replace(
                "restaurant: { id: 5,", "restaurant: { id: 5, rulesChestSlideConfig: { chef_id: 5, current: 1, max: 2 },"));
            var screen = new ChefScreen(game);
            // The nodes of the rules page's scene that its controllers look up.
            var scene = new ContainerNode(game);
            scene.AddChild(new ButtonNode(game) { Id = "back_btn" });
            scene.AddChild(new ControlNode(game) { Id = "main_page" });
            // The chest holder's items are its children, looked up by id.
            var chests = new ControlNode(game) { Id = "tooltip" };
            chests.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("show_2"));
            scene.AddChild(chests);
            var items = new[] { "item_1", "item_2" }.Select(id => new ControlNode(game) { Id = id }).ToList();
            foreach (var item in items)
            {
                // Each item gets both states, so after the page runs it can hold exactly one of
                // them besides root.
                item.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("locked"));
                item.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("unlocked"));
                chests.AddChild(item);
            }

            // Opens the rules page directly through its link.
            var result = await RunChefAsync(game, server, ChefLink.OpenRules, screen, scene);

            Assert.True(result.IsCompleted);
            // The screen closes itself once shown, which gives this result.
            Assert.IsType<CloseChefControllerResult>(result.Result);
            Assert.Equal(new[] { "GetDataAsync(5)" }, answer.Calls);
            // The page's content is the scene handed in as the page scene.
            Assert.Same(scene, screen.Page.Content);
            // With current 1, the first chest is unlocked and the second stays locked. Single
            // throws if an item has no state or several states besides root.
            Assert.Equal(new[] { "unlocked", "locked" }, items.Select(item => item.StateMachine.GetActiveStates().Single(s => s.Id != "root").Id));
        }

        [Fact]
        public async Task Chef_popup_composed_by_the_chef_module_opens_its_pantry_with_the_ingredients_of_the_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            var server = DispatchProxy.Create<IChefApi, Server>();
            var answer = (Server)(object)server;
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer);
            var screen = new ChefScreen(game);
            var scene = new ContainerNode(game);
            scene.AddChild(new ButtonNode(game) { Id = "back_btn" });
            // The character node offers both show and hide.
            var character = new ControlNode(game) { Id = "lemur_trade_offer" };
            character.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("show"));
            character.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("hide"));
            scene.AddChild(character);
            // The pantry's table and buttons panel are built from their scene's templates; the test's table keeps what it is given.
            ChefPantryTableViewModel shown = null;
            // The table reports 4 items per row and keeps the view model passed to SetData.
            var table = Answers.Of<IChefPantryTableComponent>(("ItemsPerRow", 4), ("SetData", (Func<object[], object>)(a => shown = (ChefPantryTableViewModel)a[0])));

            var result = await RunChefAsync(game, server, ChefLink.OpenIngredients, screen, scene, b =>
            {
                // Both factories ignore the node they get and return the test's components.
                b.RegisterInstance<Func<ContainerNode, IChefPantryTableComponent>>(_ => table);
                b.RegisterInstance<Func<ContainerNode, IChefPantryButtonsPanelComponent>>(_ => Answers.Of<IChefPantryButtonsPanelComponent>());
            });

            Assert.True(result.IsCompleted);
            Assert.IsType<CloseChefControllerResult>(result.Result);
            Assert.Equal(new[] { "GetDataAsync(5)" }, answer.Calls);
            Assert.Same(scene, screen.Page.Content);
            // Exactly one shelf for the answer's two ingredients.
            var shelf = Assert.Single(shown.Shelves);
            // Both ingredients show their answer amounts, 3 and 1 as long, and both are unlocked.
            Assert.Equal(new[] { ("tomato", 3L, true), ("cheese", 1L, true) },
                shelf.Ingredients.Select(i => (i.IngredientModel.Name, i.IngredientModel.Amount, i.IsUnlocked)));
        }

        /// <summary>Views whose scenes hold nodes of their own (the page's scene holds the menu's placeholder).</summary>
        private class SceneViews : IUiFactory
        {
            private readonly IUiFactory _pageScene;
            private readonly Dictionary<Type, object> _views;
            public SceneViews(IUiFactory pageScene, Dictionary<Type, object> views) { _pageScene = pageScene; _views = views; }
            public TView Create<TView>(bool initialize = true) where TView : IContentView => Create<TView>(null, initialize);
            /// <summary>
            /// A type in the dictionary always gets the same stored object; any other type goes to
            /// the page scene factory with the same path and flag.
            /// </summary>
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView =>
                _views.TryGetValue(typeof(TView), out var view) ? (TView)view : _pageScene.Create<TView>(path, initialize);
            /// <summary>
            /// Always reports success, with whatever Create returned.
            /// </summary>
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(path); return true; }
        }

        /// <summary>
        /// Opens the restaurant on its main page and checks the menu table's dishes and the
        /// category progress.
        /// </summary>
        [Fact]
        public async Task Chef_popup_composed_by_the_chef_module_opens_its_menu_with_the_dishes_and_tier_points_of_the_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            var server = DispatchProxy.Create<IChefApi, Server>();
            var answer = (Server)(object)server;
            // The salad pays 50 credits and 15 tier points; the mission's tooltip picks the features area's tab.
            answer.Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer
                .Replace("{ id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100 }",
                    "{ id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100, rewards: [ { type_id: 3, amount: 50 }, { type_id: 102, amount: 15 } ] }")
                .Replace("  tier: {", "  mission: { tooltips: { shouldShowMissionBasketChaseTooltip: true } },\n  tier: {"));
            var screen = new ChefScreen(game);
            // The nodes of the main page's and its menu's scenes that the views look up.
            var scene = new ContainerNode(game);
            scene.AddChild(new ButtonNode(game) { Id = "back_btn" });
            scene.AddChild(new ContainerNode(game) { Id = "bg_screen_ph" });
            scene.AddChild(new ContainerNode(game) { Id = "panel_placeholder" });
            var menuScene = new ContainerNode(game);
            menuScene.AddChild(new ContainerNode(game) { Id = "reward_area_container" });
            var dishes = new ContainerNode(game) { Id = "dishes_placeholder" };
            menuScene.AddChild(dishes);
            var progress = new List<string>();
            // The rewards area answers its Content with a node and records each SetProgress as
            // "first/second".
            var rewardsArea = Answers.Of<IChefMenuCategoryRewardsAreaView>(
                ("Content", new ContainerNode(game)), ("SetProgress", (Func<object[], object>)(a => { progress.Add(a[0] + "/" + a[1]); return null; })));

            // The dish cells (their scene's templates are not at hand); the table lays one out per dish.
            IChefMenuDishView dish = null;
            // WithCache returns the dish view itself. The closure reads dish after the assignment,
            // so it must be declared first.
            dish = Answers.Of<IChefMenuDishView>(("WithCache", (Func<object[], object>)(_ => dish)),
                ("Views", Array.Empty<Monosyne.Components.GameComponent>()));
            // These four view types are served from fixed objects; every other view comes from the
            // page scene.
            var views = new Dictionary<Type, object>
            {
                [typeof(IChefMenuDishView)] = dish,
                [typeof(IChefMenuView)] = new ChefMenuView(menuScene, null),
                [typeof(IChefMenuCategoryRewardsAreaView)] = rewardsArea,
                [typeof(BB.Features.Resources.Remote.RemoteResourceContentView)] = new BB.Features.Resources.Remote.RemoteResourceContentView(new ContainerNode(game), null),
            };

            // Building the ChefMenuView above put the menu's table under the dishes placeholder;
            // Single throws if there is not exactly one child.
            var menu = (TableNode)dishes.Children.Single();

            // The scene-aware factory is registered in the chef scope.
            var result = await RunChefAsync(game, server, ChefLink.OpenRestaurant, screen, scene,
                b => b.RegisterDelegate<IUiFactory>(c => new SceneViews(new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()), views)));

            Assert.True(result.IsCompleted);
            Assert.IsType<CloseChefControllerResult>(result.Result);
            Assert.Equal(new[] { "GetDataAsync(5)" }, answer.Calls);
            Assert.Same(scene, screen.Page.Content);
            // The menu's table shows each dish's name, credits and tier points; the category's progress counts the cooked dishes.
            var shown = (BB.Features.Infra.TableModel<ChefMenuDishViewModel>)menu.DataModel;
            // One row with a column per dish. The salad shows 50 credits and 15 tier points, and
            // the pizza, with no rewards, shows 0 and 0.
            Assert.Equal(new[] { ("salad", 50L, 15L), ("pizza", 0L, 0L) }, Enumerable.Range(0, shown.ColumnsCount)
                .Select(i => shown.GetItem(new Monosyne.MVC.Index(0, i))).Select(d => (d.Name, d.CreditsAmount, d.TierPointsAmount)));
            // One progress call, 0 cooked of 2 dishes, since both amounts are 0.
            Assert.Equal(new[] { "0/2" }, progress);
        }

        /// <summary>
        /// Pauses the popup's music first and checks that the open animation still enters its first
        /// state.
        /// </summary>
        [Fact]
        public void Chef_popup_whose_music_a_page_has_paused_still_plays_its_open_animation()
        {
            var game = new AgeGateTests.TestGame();
            // Builds a state holder whose states each run an empty interval action on entry.
            ControlNode Holder(string id, params string[] states)
            {
                var node = new ControlNode(game) { Id = id };
                foreach (var state in states)
                    node.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState(state) { EnterAction = new Monosyne.Actions.Interval.EmptyIntervalAction() });
                return node;
            }
            var root = new ContainerNode(game);
            var animation = Holder("animation_container", "show_preloader");
            animation.AddChild(new ContainerNode(game) { Id = "placeholder" });
            root.AddChild(animation);
            root.AddChild(Holder("introduction_states", "on"));
            root.AddChild(Holder("preloader", "empty", "music_sound"));
            // The popup is built directly over the assembled root.
            var popup = new ChefPopup(root, null);
            // The golden pantry page registers its own playback when it starts, which pauses the popup's music.
            ((BB.Features.Infra.Coordinators.IMusicPlayback)popup).Pause();

            // The task is discarded; only the state entered synchronously is checked.
            _ = popup.PlayOpenAnimationAsync(true);

            // The animation container entered show_preloader even though the music was paused.
            Assert.Equal("show_preloader", animation.StateMachine.GetActiveStates().Single(s => s.Id != "root").Id);
        }

        [Fact]
        public void Garden_answer_without_features_gives_the_featured_system_no_features()
        {
            // The auto-watering answer is read as a garden answer and may carry no features.
            var answer = JsonConvert.DeserializeObject<BB.Features.Chef.Infrastructure.Communication.Dto.Garden.ChefGetGardenResponseDto>("{ tutorialState: 0 }");

            // A missing features list must enumerate as empty rather than fail.
            Assert.Empty(((BB.Features.Communication.IDataEnumerator<BB.Features.FeaturedSystem.Dto.FeatureDto>)answer).Enumerate());
        }

        [Fact]
        public void Golden_pantry_table_starts_with_one_empty_shelf_when_the_pantry_has_no_ingredients_to_show()
        {
            var game = new AgeGateTests.TestGame();
            // The restaurant's pantry holds an empty ingredient array.
            var session = new ChefSession(5, FunctionalityType.Default)
            {
                Restaurant = new RestaurantModel(5, "Bistro", false, ChefCompletionState.Regular, 0, default, 100,
                    Array.Empty<RewardModel>(), null, false, false, false) { PantryIngredients = Array.Empty<IngredientModel>() }
            };
            // The pantry model has no passes and zero durations.
            var pantry = Answers.Of<IChefGoldenPantryDataProvider>(("Model",
                new ChefGoldenPantryModel(new List<ChefPantryPassModel>(), null, TimeSpan.Zero, TimeSpan.Zero, null, null)));
            var paths = Answers.Of<IChefResourcesPathResolver>();
            ChefGoldenPantryTableViewModel shown = null;
            // The table reports 4 ingredients per shelf and keeps the view model passed to
            // SetData.
            var table = Answers.Of<IChefGoldenPantryTableComponent>(("IngredientsPerShelf", 4),
                ("SetData", (Func<object[], object>)(a => shown = (ChefGoldenPantryTableViewModel)a[0])));
            // The controller is built directly; its table factory ignores the node.
            var controller = new ChefGoldenPantryTableController(_ => table, paths, session, new ChefEventAggregator(),
                new ChefGoldenPantryTableViewModelFactory(paths, session, pantry), Answers.Of<IChefGoldenPantryPickedIngredientsManager>(),
                pantry, Answers.Of<IGoldenPantryViewsInformer>(), Answers.Of<BB.Features.ResourceConfig.IResourceConfigLoader>(),
                Answers.Of<BB.Features.Tutorial.Steps.ITutorialStepsRepository>());
            // Canvas, then Initialize, then Start, as the controller lifecycle runs them.
            controller.SetCanvas(new ContainerNode(game));
            controller.Initialize();

            controller.Start();

            // One shelf holding nothing, rather than no shelves at all.
            Assert.Empty(Assert.Single(shown.Shelves).Ingredients);
        }

        /// <summary>The chef popup's music: what it was told last.</summary>
        private class Music : BB.Features.Infra.Coordinators.IMusicPlayback
        {
            /// <summary>
            /// Starts at "Resume", so only a Pause call changes it.
            /// </summary>
            public string Last = "Resume";
            public void Pause() => Last = "Pause";
            public void Resume() => Last = "Resume";
        }

        [Fact]
        public void Chef_music_plays_again_when_the_golden_pantry_page_started_twice_is_left()
        {
            var game = new AgeGateTests.TestGame();
            // A real coordinator with the test's music registered, so page playback changes reach
            // it.
            var coordinator = new BB.Features.Infra.Coordinators.MusicCoordinator();
            var music = new Music();
            coordinator.RegisterPlayback(music);
            var page = Answers.Of<BB.Features.Chef.Popup.GoldenPantry.IChefGoldenPantryPage>();
            // The page is answered by the UI factory; the tutorial step counts as completed, and
            // this is the first navigation.
            var controller = new BB.Features.Chef.Popup.GoldenPantry.ChefGoldenPantryPageController(
                Answers.Of<IUiFactory>(("Create", page)),
                Answers.Of<IChefResourcesPathResolver>(("GetGoldenPantryRulesPopupPath", "chef/golden_pantry/rules/scene.object")),
                new ChefSession(5, FunctionalityType.Default),
                Answers.Of<IChefPageControllersInitializer<BB.Features.Chef.Popup.GoldenPantry.IChefGoldenPantryPage>>(),
                new NavigationStack(), Answers.Of<BB.Features.Chef.Popup.GoldenPantry.IGoldenPantryPopupsOpener>(),
                Answers.Of<BB.Features.Tutorial.Steps.ITutorialStepsRepository>(("IsStepCompleted", true)),
                Answers.Of<ICreateControllerCommand>(), Answers.Of<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>(),
                coordinator, new ChefEventAggregator(), new Navigation(), Answers.Of<IChefNavigationHolder>(("IsFirstNavigation", true)));
            controller.SetCanvas(new ContainerNode(game));
            controller.Initialize();

            // A popup over the page stops it and starts it again; then the player leaves the page.
            controller.Start();
            controller.Stop();
            controller.Start();
            // The page paused the music while shown.
            Assert.Equal("Pause", music.Last);
            // Disposing the controller after two starts must leave the music resumed, not paused.
            controller.Dispose();

            Assert.Equal("Resume", music.Last);
        }

        [Fact]
        public async Task Chef_dock_icon_whose_update_no_longer_has_an_expiry_badge_hides_its_timer_and_shows_no_expired_badge()
        {
            var game = new AgeGateTests.TestGame();
            game.Initialize();
            // Builds a state holder with the given states and no entry actions.
            ControlNode Holder(string id, params string[] states)
            {
                var node = new ControlNode(game) { Id = id };
                foreach (var state in states)
                    node.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState(state));
                return node;
            }
            // The nodes of the chef's dock icon that its badges look up.
            var icon = new ContainerNode(game);
            icon.AddChild(Holder("banner_new_indicator", "default", "show", "show_new"));
            icon.AddChild(Holder("arrow_mc", "default", "show"));
            icon.AddChild(Holder("mft_tip", "hide", "show_new"));
            // The expiry node can be default, timer or badge; the test reads which one it ends in.
            var expiry = Holder("expired_asset", "default", "timer", "badge");
            icon.AddChild(expiry);
            icon.AddChild(Holder("tf_expires", "expires", "expires_in"));
            icon.AddChild(new TextRendererNode(game) { Id = "tf_time" });
            game.AddComponent(icon);
            // The expiry two seconds ahead, in local time.
            var ends = DateTime.Now.AddSeconds(2);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChefModule().Load(builder);
                builder.Build();
                // The badges component comes from the factory ChefModule registers, built over the
                // icon, and is disposed after the check.
                using (var badges = container.Resolve<Func<ContainerNode, BB.Features.Chef.External.FeaturedDocks.IChefDockIconBadgesComponent>>()(icon))
                {
                    // The chef's dock item first has an expiry time, then only its ready-to-cook label.
                    badges.Update(new BB.Features.FeaturedDocks.Models.Badge[] { new BB.Features.FeaturedDocks.Models.TimeBadge(BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.ExpiredIn, ends) });
                    // The second update drops the expiry and keeps only a label.
                    badges.Update(new[] { new BB.Features.FeaturedDocks.Models.Badge(BB.Features.FeaturedDocks.Models.CardInfo.BadgeType.Label) });
                    // Waits until half a second past the old expiry, so a timer left over from the
                    // first update would already have fired.
                    await AgeGateTests.TickUntil(game, () => DateTime.Now > ends.AddMilliseconds(500));

                    // The expiry node returns to default and shows neither timer nor badge.
                    Assert.Equal("default", expiry.StateMachine.GetActiveStates().Single(s => s.Id != "root").Id);
                }
            }
        }

        [Fact]
        public void Chef_dish_credits_animation_loads_its_particles_from_the_kitchen_like_the_other_particles_views()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChefModule().Load(builder);
                builder.Build();

                // The resolver from ChefModule is asked for chef 5's dish-area credits particles.
                var path = container.Resolve<IChefResourcesPathResolver>().GetCreditAnimationParticlesViewPath(5, BB.Features.Chef.Popup.Main.CollectRewards.ChefFlyRewardsAnimationOwner.DishArea);

                // Only the path's tail is checked.
                Assert.EndsWith("/meta/kitchen/credit_animation_particles.object", path);
            }
        }

        [Fact]
        public async Task Kitchen_menu_card_of_a_dish_on_promo_shows_the_time_left_until_the_promo_ends()
        {
            var game = new AgeGateTests.TestGame();
            var session = new ChefSession(5, FunctionalityType.Default);
            var server = DispatchProxy.Create<IChefApi, Server>();
            // The salad's promo ends in a day and half an hour; the pizza has none.
            var endTime = DateTimeOffset.UtcNow.AddDays(1).AddMinutes(30).ToUnixTimeSeconds();
            ((Server)(object)server).Data = JsonConvert.DeserializeObject<ChefGetDataResponseDto>(DataAnswer.Replace(
                "{ id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100 }",
                "{ id: 10, amount: 0, cookState: 'ready_to_cook', categoryId: 100, promo: { endTime: " + endTime + ", percent: 20, ruleId: 1 } }"));
            // The nodes of the dish card's scene that the promo banner looks up.
            var card = new ContainerNode(game);
            var sign = new ControlNode(game) { Id = "promo_sign" };
            sign.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("show"));
            sign.StateMachine.AddState(new Monosyne.Fsm.ExclusiveState("hide"));
            card.AddChild(sign);
            var timer = new TextRendererNode(game) { Id = "tf_promo_timer" };
            card.AddChild(timer);

            using (var container = Compose(session, server, new Navigation()))
            using (var chef = container.OpenScope("Chef"))
            {
                await chef.Resolve<IRequestChefGetDataCommand>().ExecuteAsync(null, CancellationToken.None);
                // The presenter is resolved from the loaded chef scope and disposed after the
                // check.
                using (var promo = chef.Resolve<BB.Features.Chef.Popup.Common.Menu.Item.IChefMenuDishPromoPresenter>())
                {
                    // The view is set up before the data, so the timer node is found when the dish
                    // arrives.
                    promo.SetupView(card);
                    // Dish 10 carries the promo; its end time comes from the loaded answer.
                    promo.SetData(session.Restaurant.AllDishes[10]);

                    // About a day and thirty minutes remain, so days show 1 and hours 0.
                    // StartsWith leaves the minutes and seconds free as time passes.
                    Assert.StartsWith("1d 0h", timer.TextRenderer.Text);
                }
            }
        }

        [Fact]
        public async Task Header_switch_asked_again_while_the_new_header_loads_shows_only_the_later_switchs_header()
        {
            var session = new ChefSession(5, FunctionalityType.Default)
            {
                Restaurant = new RestaurantModel(5, "Bistro", false, ChefCompletionState.Regular, 0, default, 100, null, null, false, false, false)
            };
            var aggregator = new ChefEventAggregator();
            var headers = new List<AgeGateTests.Root>();
            var loads = new List<TaskCompletionSource<OperationResult<AgeGateTests.Root>>>();
            // The synchronous create makes a header, records it and adds it under the given
            // parent. The async create records a pending load and returns its unfinished task.
            var create = TournamentsTests.Answers.Of<ICreateControllerCommand>(
                ("CreateAndAddController", (Func<object[], object>)(a => { var h = new AgeGateTests.Root(); headers.Add(h); ((ControllerBase)a[0]).AddController(h); return h; })),
                ("CreateControllerAsync", (Func<object[], object>)(a => { var l = new TaskCompletionSource<OperationResult<AgeGateTests.Root>>(); loads.Add(l); return l.Task; })));
            var controller = new BB.Features.Chef.Popup.Main.Headers.ChefHeadersController<AgeGateTests.Root, AgeGateTests.Root>(session, aggregator,
                TournamentsTests.Answers.Of<BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders.IChefMainPagePlaceholderProvider>(), create);
            // Initialize, then Start. The assertion below treats headers[1] as the later switch's
            // header, which holds when starting added one header first.
            controller.Initialize();
            controller.Start();

            // The restaurant goes into a cook-off and back out before the cook-off header has loaded; the later switch's header loads first.
            var regular = session.Restaurant;
            session.Restaurant = new RestaurantModel(5, "Bistro", false, ChefCompletionState.CookOffEggHunt, 0, default, 100, null, null, false, false, false);
            // The first switch's load stays pending while the second switch is requested.
            var first = aggregator.SwitchHeaderRequested.Fire();
            session.Restaurant = regular;
            var second = aggregator.SwitchHeaderRequested.Fire();
            // Completes the loads newest first over a snapshot, so the second switch's header
            // arrives before the first's.
            foreach (var load in loads.AsEnumerable().Reverse().ToArray())
            {
                var header = new AgeGateTests.Root();
                // Each header is initialised before its load completes with it.
                header.Initialize();
                headers.Add(header);
                load.SetResult(new OperationResult<AgeGateTests.Root>(header));
            }
            // Both switch tasks must finish once their loads have completed.
            await Task.WhenAll(first, second);

            // Exactly one header is a child of the controller, and it is the later switch's. The
            // first switch's late load must not be attached.
            Assert.Same(headers[1], Assert.Single(headers.Where(h => h.Parent == controller)));
        }
    }
}
