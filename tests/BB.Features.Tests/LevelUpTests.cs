/*
 * Runs the level-up command end to end and checks what the level-up popup was given. The level-up
 * and visit-animator modules are loaded by reflection. The popup is a LevelUpScreen built by the
 * container, and every resource the command downloads is resolved from that same container by
 * ContainerResources. Once shown, the screen raises RewardShown for coins and then credits. It
 * waits until both amounts have arrived through ShowRewardAsync and then closes with Continue,
 * which lets the command finish. Because the container creates the screen, it registers itself in
 * Screens. After TickUntil has driven frames to completion, the test reads the levels, reward
 * amounts, chests flag and share flag from there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Feed;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.LevelUp;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.User.Models;
using BB.Features.VisitAnimator.View;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class LevelUpTests
    {
        /// <summary>The level-up popup as the player sees it; its scene is not part of the game's code.</summary>
        internal class LevelUpScreen : Popup<LevelUpPopupResult>, ILevelUpPopup
        {
            /// <summary>
            /// Written only through ShowRewardAsync under a lock, because the closing continuation
            /// polls Count from a thread-pool thread. Pairs stay in arrival order, and the
            /// assertion checks that order.
            /// </summary>
            public readonly List<(LevelUpPopupReward Reward, long Amount)> Shown = new List<(LevelUpPopupReward, long)>();
            public LevelUpPopupLevelsModel Levels;
            public bool ShareHidden, ChestsShown;

            /// <summary>
            /// The container constructs this screen, so storing it in screens.Last is how the test
            /// reaches the instance it used.
            /// </summary>
            public LevelUpScreen(Game game, Screens screens) : base(new ContainerNode(game), null)
            {
                screens.Last = this;
                // The screen reveals the two reward kinds it holds, then the player continues.
                WaitUntilShowedAsync().ContinueWith(async _ =>
                {
                    RewardShown(this, LevelUpPopupReward.Coins);
                    RewardShown(this, LevelUpPopupReward.Credits);
                    while (Shown.Count < 2) await Task.Delay(5);
                    DoClose(LevelUpPopupResult.Continue);
                });
            }

            /// <summary>
            /// Both events start with empty handlers, so the raises in the constructor's
            /// continuation never hit null, even with no subscriber.
            /// </summary>
            public event Action<ILevelUpPopup, LevelUpPopupReward> RewardShown = (p, r) => { };
            public event Action<ILevelUpPopup, LevelUpPopupResult> CollectClicked = (p, r) => { };
            public LevelUpPopupConfig Config { get; } = new LevelUpPopupConfig();
            public IReadOnlyDictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>> RewardViews { get; private set; }
            public IReadOnlyDictionary<LevelUpPopupReward, ContainerNode> RewardFlyFromNodes { get; } = new Dictionary<LevelUpPopupReward, ContainerNode>();
            public IReadOnlyDictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView> StarsViews { get; } = new Dictionary<LevelUpPopupReward, ILevelUpPopupWidgetStarsView>();
            /// <summary>
            /// Always zero, so no reward kind is treated as having stars.
            /// </summary>
            public int RewardsWithStarsCount => 0;
            public void SetLevels(LevelUpPopupLevelsModel levels) => Levels = levels;
            /// <summary>
            /// Sets a flag the test asserts stays false for a coins-and-credits level-up.
            /// </summary>
            public void ShowChests() => ChestsShown = true;
            public Task AnimateChestsAsync() => Task.CompletedTask;
            public Task HideCollectButtonAsync() => Task.CompletedTask;
            public Task ShowRewardAsync(LevelUpPopupReward key, long value) { lock (Shown) Shown.Add((key, value)); return Task.CompletedTask; }
            public void SetStarsViews(IReadOnlyList<ILevelUpPopupWidgetStarsView> stars) { }
            /// <summary>
            /// Records that the share checkbox was hidden; the test asserts this happened.
            /// </summary>
            public void HideShareCheckBox() => ShareHidden = true;
            public Task WaitCloseDelayAsync() => Task.CompletedTask;

            /// <summary>
            /// Keeps the four view lists keyed by reward kind. A later call replaces the whole
            /// dictionary rather than merging into it.
            /// </summary>
            public void SetRewardViews(IReadOnlyList<IFlyView> coins, IReadOnlyList<IFlyView> credits, IReadOnlyList<IFlyView> powerups, IReadOnlyList<IFlyView> statusPoints) =>
                RewardViews = new Dictionary<LevelUpPopupReward, IReadOnlyList<IFlyView>>
                {
                    [LevelUpPopupReward.Coins] = coins, [LevelUpPopupReward.Credits] = credits,
                    [LevelUpPopupReward.Powerups] = powerups, [LevelUpPopupReward.StatusPoints] = statusPoints
                };
        }

        /// <summary>
        /// Shared between the test and the container-built screen. Last holds the most recently
        /// constructed LevelUpScreen.
        /// </summary>
        internal class Screens
        {
            public LevelUpScreen Last;
        }

        /// <summary>The player has gradual unlocks at level, so the game takes the new level-up popup.</summary>
        private class GradualUnlockActive : IGradualUnlockAtLevelFacade
        {
            /// <summary>
            /// Reports active with locked features. The last-unlocked and next-locked models are
            /// both null, so any code reading them gets null.
            /// </summary>
            public bool IsActive => true;
            public bool HasAnyLockedFeatures => true;
            public GradualUnlockAtLevelModel LastUnlockedFeature => null;
            public GradualUnlockAtLevelModel NextLockedFeature => null;
        }

        /// <summary>The downloaded resources: each view is created as the container makes it.</summary>
        internal class ContainerResources : ICreateResourceCommand
        {
            private readonly IContainer _container;
            public ContainerResources(IContainer container) => _container = container;
            /// <summary>
            /// Resolves T from the container and wraps it in an OperationResult. A failed resolve
            /// throws from this call rather than giving a faulted task.
            /// </summary>
            private Task<OperationResult<T>> Create<T>() => Task.FromResult(new OperationResult<T>(_container.Resolve<T>()));
            /// <summary>
            /// Every overload ignores path, initialize, settings, view context and token, so any
            /// download request gets the registered view.
            /// </summary>
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, CancellationToken token) where T : IContentView => Create<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Create<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, CancellationToken token) where T : IContentView => Create<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Create<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where T : IContentView => Create<T>();
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => Create<T>();
        }


        [Fact]
        public async Task Level_up_popup_shows_the_new_level_and_the_amount_of_each_reward_kind()
        {
            var game = new AgeGateTests.TestGame();
            // The session moves from level 11 to 12; these are the values expected in the popup's
            // level model.
            var session = new GameSession { UserInventory = new UserInventoryModel { LevelInfo = new LevelInfoModel { Level = 12, PreviousLevel = 11 } } };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // Both modules are loaded by type name because the test cannot construct them
                // directly.
                LoadInternalModule(builder, "BB.Features.LevelUp.Composition.LevelUpModule");
                LoadInternalModule(builder, "BB.Features.VisitAnimator.Composition.VisitAnimatorModule");
                new ShowingBehaviorModule().Load(builder);
                var screens = new Screens();
                builder.RegisterInstance(screens);
                builder.RegisterInstance(session);
                builder.RegisterInstance(new AuthenticatedSession(default, true, default, default, false, false, false, false, false, false, false, false));
                builder.RegisterInstance<IGradualUnlockAtLevelFacade>(new GradualUnlockActive());
                builder.RegisterInstance<Game>(game);
                // Registered as a type, so the container builds the screen from Game and Screens.
                // ExternallyOwned leaves its disposal out of the container's hands.
                builder.Register<ILevelUpPopup, LevelUpScreen>().ExternallyOwned();
                // The resource command is resolved from the container at call time, so downloaded
                // views come from these registrations.
                builder.RegisterDelegate<ICreateResourceCommand>(c => new ContainerResources(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.RegisterInstance(TournamentsTests.Answers.Refusing<IRewardsManager>());
                // The showing behaviour's reward parts (RewardsModule, not composed here, registers the command); the level-up popup uses none.
                builder.RegisterInstance(TournamentsTests.Answers.Refusing<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>());
                builder.RegisterInstance(TournamentsTests.Answers.Refusing<IFeedpostSharingCommand>());
                builder.Build();

                // From here everything resolves through a scope tagged "Authenticated" rather than
                // the root container.
                using (var authenticated = container.OpenScope("Authenticated"))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        authenticated.Resolve<IShowingBehaviorManager>());
                    var root = authenticated.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    // The level reward (its amount is the new level) and the level's rewards, as the server sent them.
                    var levelReward = new RewardModel { Type = RewardType.Level, Amount = 12 };
                    // Two coin entries of 300 and 200 and one credit entry of 3. Coins are
                    // expected as one summed amount, 300 + 200 = 500, and credits as 3.
                    var rewards = new[]
                    {
                        new RewardModel { Type = RewardType.Coins, Amount = 300 }, new RewardModel { Type = RewardType.Coins, Amount = 200 },
                        new RewardModel { Type = RewardType.Credits, Amount = 3 }
                    };
                    var running = authenticated.Resolve<IHandleLevelUpCommand>().ExecuteAsync(root, levelReward, rewards);
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);
                    // Rethrows the inner exception so a failure reports the command's own error
                    // rather than an AggregateException.
                    if (running.IsFaulted) throw running.Exception.InnerException;
                    Assert.True(running.IsCompletedSuccessfully);

                    var screen = screens.Last;
                    Assert.Equal(12, screen.Levels.Current);
                    Assert.Equal(11, screen.Levels.Previous);
                    // Coins come before credits, the same order in which the screen raised
                    // RewardShown.
                    Assert.Equal(new[] { (LevelUpPopupReward.Coins, 500L), (LevelUpPopupReward.Credits, 3L) }, screen.Shown);
                    Assert.False(screen.ChestsShown);
                    // The session supports sharing, but this level reward carries no brag: no share box.
                    Assert.True(screen.ShareHidden);
                }
            }
        }

        /// <summary>
        /// Looks the type up in the assembly that defines IHandleLevelUpCommand, and the true
        /// argument makes a missing name throw. Activator.CreateInstance with nonPublic set allows
        /// a non-public constructor; the result is then loaded into the builder as a composition
        /// module.
        /// </summary>
        private static void LoadInternalModule(ContainerBuilder builder, string typeName)
        {
            var type = typeof(IHandleLevelUpCommand).Assembly.GetType(typeName, true);
            ((BB.Features.Composition.Infra.ICompositionModule)Activator.CreateInstance(type, true)).Load(builder);
        }
    }
}
