using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bonuses;
using BB.Features.Bonuses.Communication;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Composition;
using BB.Features.GiftCenter.Views;
using BB.Features.IdentityVerification;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Loader;
using BB.Features.Rewards.Composition;
using BB.Features.SocialNetwork;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Models;
using BB.Features.Utils;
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
    public class GiftCenterTests
    {
        /// <summary>The server's answers to the gift center calls. As the game's request conveyor does,
        /// it hands an answer's rewards to the rewards collector.</summary>
        private class Server : IGiftCenterApi
        {
            public IRequestCollector<RewardDto> Rewards;
            public readonly TaskCompletionSource<GiftCenterResponse> Inbox = new TaskCompletionSource<GiftCenterResponse>();
            public AcceptDailyGiftsResponse Accepted;
            public readonly List<RewardType> Collected = new List<RewardType>();

            public Task<GiftCenterResponse> GetGiftCenterAsync() => Inbox.Task;

            public Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack)
            {
                Collected.Add(giftType);
                Rewards.Collect(Accepted);
                return Task.FromResult(Accepted);
            }

            public Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack) => throw new NotSupportedException();
            public Task<AcceptCollectionGiftResponse> AcceptCollectionItemAsync(string[] messageIds) => throw new NotSupportedException();
            public Task<SendMessageResponse> SendMessageAsync(MessageType messageType, string message, RewardType rewardType, int itemId) => throw new NotSupportedException();
            public Task<SendMessageResponse> SendMessageAsync(string requestId, MessageType messageType, string message, string[] recipients, RewardType rewardType, int platformId, int itemId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> RemoveExclusionAsync(string messageId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> InstrumentMessageAsync(string messageId) => throw new NotSupportedException();
        }

        /// <summary>The gift center screen; its tabs' canvases hold the inbox.</summary>
        private class GiftCenterScreen : Popup<Unit>, IGiftCenterView
        {
            public GiftCenterScreen(Game game) : base(new ContainerNode(game), null)
            {
                InboxCanvas = new ContainerNode(game);
                FriendsCanvas = new ContainerNode(game);
            }

            public ContainerNode FriendsCanvas { get; }
            public ContainerNode InboxCanvas { get; }
            public AnimationLayer AnimationLayer => null;
            public event Action OnBackClick = () => { };
            public event Action OnInfoClicked = () => { };
            public void SendRequestOnly() { }
            public void HideTitle() { }
            public Task TransitionToInboxAsync() => Task.CompletedTask;
            public Task TransitionToSendRequestAsync() => Task.CompletedTask;
            public void ShowSendRequest() { }
            public void Hide() { }
            public Task HideTitleAsync() => Task.CompletedTask;
        }

        /// <summary>The inbox's daily gifts as the player sees and collects them.</summary>
        private class DailyGifts : UiControl, IInboxContentView
        {
            public readonly List<string> Shown = new List<string>();
            public readonly List<RewardType> Collecting = new List<RewardType>();

            public DailyGifts(Game game) : base(new ContainerNode(game), null) { }

            public event Action<RewardType[]> ClaimAll = r => { };
            public event Action<RewardType, bool> Claim = (r, s) => { };
            public event Action<RewardType> RequestReward = r => { };
            public void Collect(RewardType reward) => Claim(reward, false);

            public void ShowGifts(RewardType reward, GiftDto gift) => Shown.Add($"{reward} {gift.unclaimed} {(gift.unlockTime == 0 ? "ready" : "waits")}");
            public Task CollectRewardAsync(RewardType reward, GiftDto gift, int leave) { Collecting.Add(reward); return Task.CompletedTask; }
            public void WithNonSocialFeaturesView() { }
            public void WithAnimationLayer(AnimationLayer animationLayer) { }
            public void UpdateHeader(string header, string regularHours, string boostedHours) { }
            public void ClaimAllEnabled(bool enabled) { }
            public void UpdateTimer(RewardType reward, TimeSpan timeSpan) { }
            public void UpdateGiftState(RewardType reward, GiftDto gift) { }
            public void HideGifts() { }
            public void HideTooltip() { }
            public IDisposable LoadingAll() => null;
            public IDisposable Loading(RewardType reward) => null;
        }

        [Fact]
        public async Task Gift_center_lists_the_servers_daily_gifts_and_collecting_one_gives_its_reward()
        {
            long inAnHour = new DateTimeOffset(DateTime.UtcNow.AddHours(1)).ToUnixTimeSeconds();
            var inbox = new GiftCenterResponse
            {
                countGifts = 3,
                refreshMessage = new RefreshMessageDto(),
                dailyGifts = new Dictionary<RewardType, GiftDto>
                {
                    [RewardType.Credits] = new GiftDto { unclaimed = 3, unlockTime = 1000, senders = new[] { "7", "8", "9" } },
                    [RewardType.Powerups] = new GiftDto { unclaimed = 0, unlockTime = inAnHour }
                }
            };
            var server = new Server
            {
                Accepted = new AcceptDailyGiftsResponse
                {
                    rewards = new[] { new RewardDto { type_id = RewardType.Credits, event_id = RewardEvent.Gift, amount = 30 } },
                    dailyGifts = new Dictionary<RewardType, GiftDto> { [RewardType.Credits] = new GiftDto { unlockTime = inAnHour } }
                }
            };
            var game = new AgeGateTests.TestGame();
            var screen = new GiftCenterScreen(game);
            var gifts = new DailyGifts(game);
            var session = new GameSession { UserInventory = new UserInventoryModel { Credits = 1000 } };
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new GiftCenterModule().Load(builder);
                new RewardsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<IGiftCenterApi>(server);
                builder.RegisterInstance<IFramePulse>(new FramePulse()).Keyed("FramePulse");
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(session);
                builder.RegisterInstance<IEventStream>(events);
                builder.RegisterInstance(new AuthenticationInfo());
                builder.Register<LoadingMonitoringEventAggregator>();
                builder.RegisterInstance<IGiftCenterView>(screen).ExternallyOwned();
                builder.RegisterInstance<IInboxContentView>(gifts).ExternallyOwned();
                var inboxShown = false;
                builder.RegisterInstance(Answers.Of<IInboxView>(("Content", new ContainerNode(game)),
                    ("SetContentView", (Func<object[], object>)(args => inboxShown = args[0] == gifts))));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // The player's balance as the game keeps it.
                builder.Register<CreditsUpdateProcessor>().As<ICreditsEventDispatcher>();
                builder.RegisterDelegate(c => Answers.Of<IUserInfoEventDispatcher>(("Credits", c.Resolve<ICreditsEventDispatcher>())));
                // A guest whose gift center takes gifts without the social network; its packages are at hand.
                builder.RegisterInstance(Answers.Of<IGiftCenterSettings>(("SupportsGiftCenter", true), ("SupportsGiftsWithoutSocialFeatures", true)));
                builder.RegisterInstance(Answers.Of<IGiftCenterTutorialConfig>());
                builder.RegisterInstance(Answers.Of<IPreloadResourcesCommand>(("ExecuteAsync", Task.FromResult(true))));
                builder.RegisterInstance(Answers.Of<IFeaturedSystemGameConfigs>(("Pack1Phase2Config", new GameConfigEntity<Pack1Phase2Config>("pack1", null, null))));
                builder.RegisterInstance(Answers.Of<ISceneHolder>());
                builder.RegisterInstance(Answers.Of<IThreadGuard>());
                builder.RegisterInstance(Answers.Of<BB.Features.StyleUi.IStyleUiConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.GradualUnlock.Infrastructure.IGradualUnlockConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.GameLinks.IGameLinkActionConverter>());
                // The neighbours the gift center calls on other paths (login, store, bonuses, notifications).
                builder.RegisterInstance(Answers.Of<ICheckSocialNetworkPermissionCommand>());
                builder.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>());
                builder.RegisterInstance(Answers.Of<ITriggerFeatureWithSocialLoginCommand>());
                builder.RegisterInstance(Answers.Of<BB.Features.OneReward.IOpenOneRewardWidgetCommand>());
                builder.RegisterInstance(Answers.Of<IFeaturedSystemExpirer>());
                builder.RegisterInstance(Answers.Of<BB.Features.Store.Commands.IOpenStoreCommand>());
                builder.RegisterInstance(Answers.Of<IBingoSocialNetworkSettings>());
                builder.RegisterInstance(Answers.Of<IBonusService>());
                builder.RegisterInstance(Answers.Of<IBonusServiceSettings>());
                builder.RegisterInstance(Answers.Of<IInGameNotificationsFacade>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.Features.IFeatureFactory>());
                builder.RegisterInstance(Answers.Of<IErrorHandler>());
                builder.RegisterInstance(Answers.Of<IShowErrorPopupCommand>());
                // The inbox's other kinds of items (featured gifts, coupons) are views made from downloaded art; none come here.
                builder.RegisterInstance(Answers.Of<BB.Features.GiftCenter.Views.IInboxGiftItemViewFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.GiftCenter.Coupons.Views.IInboxCouponViewFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.Processing.IFeatureExpirationObserver>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>());
                builder.Build();

                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    server.Rewards = scope.Resolve<IRequestCollector<RewardDto>>();
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    var opening = scope.Resolve<IOpenGiftCenterCommand>().ExecuteAsync(root, GiftCenterOpeningParameters.Inbox);
                    await AgeGateTests.TickUntil(game, () => inboxShown);
                    // The server answers once the inbox is on screen.
                    server.Inbox.SetResult(inbox);
                    // The credits gift is past its unlock time, so it is ready to collect; the power-ups gift still counts down.
                    Assert.Equal(new[] { $"{RewardType.Credits} 3 ready", $"{RewardType.Powerups} 0 waits" }, gifts.Shown);

                    gifts.Collect(RewardType.Credits);
                    await AgeGateTests.TickUntil(game, () => gifts.Collecting.Count > 0);
                    screen.Cancel();
                    await AgeGateTests.TickUntil(game, () => opening.IsCompleted);

                    // Checked before it is awaited: once the ticks stop, an unfinished opening would never end.
                    Assert.True(opening.IsCompleted);
                    Assert.Equal(GiftCenterResult.Completed, (await opening).Result);
                }
            }

            Assert.Equal(new[] { RewardType.Credits }, server.Collected);
            Assert.Equal(new[] { RewardType.Credits }, gifts.Collecting);
            Assert.Equal(1030, session.UserInventory.Credits);
        }
    }
}
