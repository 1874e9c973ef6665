/*
 * Drives the gift center's inbox end to end in a test game, using fakes for the server, the
 * screen, the daily gifts view and the gifted-item cards. InInboxAsync loads the gift center,
 * rewards and showing-behaviour modules, overrides their neighbours with blank or scripted
 * answers, and opens the gift center on its inbox. It ticks the game until the inbox view shows
 * the daily gifts content, then completes the server's pending inbox answer. It then runs the
 * test's actions, closes the screen and checks that the opening ended as Completed. Accept calls
 * on the fake server pass their rewards to the scope's reward collector, which is how the
 * session's credits change. The last test resolves only the friends provider from the gift center
 * module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using BB.Features.IdentityVerification;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.Models;
using BB.Features.Models.Collections;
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
using Core;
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
            /// <summary>
            /// Set by InInboxAsync from the authenticated scope just after it opens, so it is null
            /// until then; both accept methods call it, so they must not run before that.
            /// </summary>
            public IRequestCollector<RewardDto> Rewards;
            /// <summary>
            /// Left pending until InInboxAsync calls SetResult, so the gift center's inbox request
            /// waits while the inbox is already on screen; it can be completed only once per
            /// Server.
            /// </summary>
            public readonly TaskCompletionSource<GiftCenterResponse> Inbox = new TaskCompletionSource<GiftCenterResponse>();
            /// <summary>
            /// The one answer returned by every AcceptDailyGiftsAsync call, whatever gift type is
            /// asked for.
            /// </summary>
            public AcceptDailyGiftsResponse Accepted;
            /// <summary>
            /// Gift types in the order the gift center accepted them, one entry per call.
            /// </summary>
            public readonly List<RewardType> Collected = new List<RewardType>();
            public AcceptCollectionGiftResponse AcceptedItem;
            /// <summary>
            /// Message ids from every AcceptCollectionItemAsync call, appended in call order.
            /// </summary>
            public readonly List<string> AcceptedMessages = new List<string>();

            /// <summary>
            /// Each call returns the same task, so every later request completes at once with the
            /// same inbox.
            /// </summary>
            public Task<GiftCenterResponse> GetGiftCenterAsync() => Inbox.Task;

            public Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack)
            {
                // Records the request, then hands the answer's rewards to the collector before
                // returning it already completed, so the rewards are queued before the caller
                // resumes.
                Collected.Add(giftType);
                Rewards.Collect(Accepted);
                return Task.FromResult(Accepted);
            }

            /// <summary>
            /// Paths the tests do not take throw, so an unexpected call fails the test instead of
            /// passing silently.
            /// </summary>
            public Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack) => throw new NotSupportedException();
            public Task<AcceptCollectionGiftResponse> AcceptCollectionItemAsync(string[] messageIds)
            {
                // All ids of one accept are recorded together, so two messages accepted for one
                // card show up as consecutive entries.
                AcceptedMessages.AddRange(messageIds);
                Rewards.Collect(AcceptedItem);
                return Task.FromResult(AcceptedItem);
            }

            public Task<SendMessageResponse> SendMessageAsync(MessageType messageType, string message, RewardType rewardType, int itemId) => throw new NotSupportedException();
            public Task<SendMessageResponse> SendMessageAsync(string requestId, MessageType messageType, string message, string[] recipients, RewardType rewardType, int platformId, int itemId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> RemoveExclusionAsync(string messageId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> InstrumentMessageAsync(string messageId) => throw new NotSupportedException();
        }

        /// <summary>The gift center screen; its tabs' canvases hold the inbox.</summary>
        private class GiftCenterScreen : Popup<Unit>, IGiftCenterView
        {
            /// <summary>
            /// The popup's root and the two tab canvases are separate empty nodes; Cancel,
            /// inherited from Popup, is what closes the gift center at the end of InInboxAsync.
            /// </summary>
            public GiftCenterScreen(Game game) : base(new ContainerNode(game), null)
            {
                InboxCanvas = new ContainerNode(game);
                FriendsCanvas = new ContainerNode(game);
            }

            public ContainerNode FriendsCanvas { get; }
            public ContainerNode InboxCanvas { get; }
            public AnimationLayer AnimationLayer => null;
            /// <summary>
            /// The events start with empty handlers, so raising them never finds a null delegate
            /// whether or not anyone subscribed.
            /// </summary>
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
            /// <summary>
            /// One entry per ShowGifts call, formatted "{reward} {unclaimed} ready|waits". "ready"
            /// means the gift passed had unlockTime 0; for example, a Credits gift with 3 unclaimed
            /// and unlockTime 0 gives "Credits 3 ready".
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            /// <summary>
            /// Rewards passed to CollectRewardAsync, the view's collect step after a claim; the
            /// first test ticks until this list is non-empty.
            /// </summary>
            public readonly List<RewardType> Collecting = new List<RewardType>();

            public DailyGifts(Game game) : base(new ContainerNode(game), null) { }

            public event Action<RewardType[]> ClaimAll = r => { };
            public event Action<RewardType, bool> Claim = (r, s) => { };
            public event Action<RewardType> RequestReward = r => { };
            /// <summary>
            /// Stands in for the player pressing a gift. It raises Claim with sendBack false, which
            /// in the first test reaches Server.AcceptDailyGiftsAsync.
            /// </summary>
            public void Collect(RewardType reward) => Claim(reward, false);

            public void ShowGifts(RewardType reward, GiftDto gift) => Shown.Add($"{reward} {gift.unclaimed} {(gift.unlockTime == 0 ? "ready" : "waits")}");
            /// <summary>
            /// Completes at once, so the gift center does not wait on any collect animation.
            /// </summary>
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

        /// <summary>A friend's gifted item's card in the inbox, with the buttons the player presses.</summary>
        private class Card
        {
            /// <summary>
            /// The model the gift center built for this card; the tests read its GiftMessages and
            /// Status.
            /// </summary>
            public readonly GiftItemModel Model;
            public readonly IInboxGiftItemView View;
            /// <summary>
            /// Handlers the gift center attached to the view's Update and Accept events, captured
            /// when they are subscribed.
            /// </summary>
            private Action _update;
            private Action<IInboxGiftItemView, GiftedItemMessageDto[]> _accept;

            public Card(GiftItemModel model)
            {
                Model = model;
                // Builds the view with Answers.Of and answers the event add accessors by storing
                // the subscribed delegate. Each subscription replaces the previous one, so only
                // the latest handler is kept. If the gift center never subscribed, pressing the
                // button throws a NullReferenceException.
                View = Answers.Of<IInboxGiftItemView>(
                    ("add_Update", (Func<object[], object>)(a => _update = (Action)a[0])),
                    ("add_Accept", (Func<object[], object>)(a => _accept = (Action<IInboxGiftItemView, GiftedItemMessageDto[]>)a[0])));
            }

            public void PressUpdate() => _update();
            /// <summary>
            /// Mirrors an accept click: it passes the view itself and all of the card's messages,
            /// so one press accepts every message grouped on the card.
            /// </summary>
            public void PressAccept() => _accept(View, Model.GiftMessages);
        }

        /// <summary>Makes the cards of friends' gifted items, in the order the inbox asks for them.</summary>
        private class GiftedItems : IInboxGiftItemViewFactory
        {
            /// <summary>
            /// Cards in creation order; the third test reads this order as the order the inbox
            /// lists gifted items.
            /// </summary>
            public readonly List<Card> Cards = new List<Card>();

            public Task<OperationResult<InboxGiftItemViewFactoryResult>> CreateRegularGiftViewAsync(ControllerBase controller,
                BB.Features.FeaturedSystem.Features.Model.FeatureModel feature, CancellationToken token) => throw new NotSupportedException();

            /// <summary>
            /// Each request makes a new Card and returns its view as a successful result; nothing
            /// is ever refused.
            /// </summary>
            public Task<OperationResult<IInboxGiftItemView>> CreateGiftedItemViewAsync(GiftItemModel model, CancellationToken token)
            {
                Cards.Add(new Card(model));
                return Task.FromResult(new OperationResult<IInboxGiftItemView>(Cards.Last().View));
            }
        }

        /// <summary>
        /// Builds a gifted-item message with a single attachment, one of collection item itemId.
        /// dateCreated is what the inbox orders by: in the third test, 200 is listed before 100.
        /// </summary>
        private static GiftedItemMessageDto Gift(string id, int itemId, long dateCreated) => new GiftedItemMessageDto
        {
            id = id,
            dateCreated = dateCreated,
            sender = new CollectionGiftSender(),
            attachments = new[] { new CollectionGiftAttachment { payload = new CollectionGiftAttachmentPayload { typeId = RewardType.Collection, itemId = itemId, amount = 1 } } }
        };

        /// <summary>A player with 1000 credits who knows collection item 501 (the rooms this client has).</summary>
        private static GameSession PlayerSession() => new GameSession
        {
            UserInventory = new UserInventoryModel { Credits = 1000 },
            CollectionItemsById = new Dictionary<int, CollectionItem>
            {
                [501] = new CollectionItem(501, "Teapot", "", 1, 0, default, false, false, false, default, false, false, default, 0, 1)
            }
        };

        /// <summary>
        /// An inbox with no daily gifts, holding only the given gifted-item messages.
        /// </summary>
        private static GiftCenterResponse Inbox(params GiftedItemMessageDto[] gifts) => new GiftCenterResponse
        {
            refreshMessage = new RefreshMessageDto(),
            dailyGifts = new Dictionary<RewardType, GiftDto>(),
            collectionGiftMessages = gifts
        };

        /// <summary>
        /// Opens the gift center on its inbox as the game composes it (the gift center's and the rewards' modules), has the
        /// server answer with the inbox once it is on screen, lets the player act there and closes the gift center.
        /// </summary>
        private static async Task InInboxAsync(Server server, GiftCenterResponse inbox, GameSession session,
            Action<ContainerBuilder> register, Func<AgeGateTests.TestGame, DailyGifts, List<object>, Task> play)
        {
            var game = new AgeGateTests.TestGame();
            var screen = new GiftCenterScreen(game);
            var gifts = new DailyGifts(game);
            // Arguments of every IInboxView.RemoveItem call, handed to the test's actions so they
            // can check which card left the inbox.
            var removed = new List<object>();
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);

            // Disposing the container at the end releases everything it owns; the fake views are
            // registered as externally owned below and are left alone.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // The modules are loaded first and every registration after them takes precedence,
                // as later registrations override earlier ones in Autofac; the test's own register
                // callback runs last for the same reason.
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
                // ExternallyOwned keeps the container from disposing the test's screen and gifts
                // view, which the assertions still read afterwards.
                builder.RegisterInstance<IGiftCenterView>(screen).ExternallyOwned();
                builder.RegisterInstance<IInboxContentView>(gifts).ExternallyOwned();
                var inboxShown = false;
                // SetContentView sets inboxShown to true only when the daily gifts view is passed;
                // any other content sets it back to false. The TickUntil below waits on this flag.
                builder.RegisterInstance(Answers.Of<IInboxView>(("Content", new ContainerNode(game)),
                    ("SetContentView", (Func<object[], object>)(args => inboxShown = args[0] == gifts)),
                    ("RemoveItem", (Func<object[], object>)(args => { removed.Add(args[0]); return null; }))));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<INetworkExecutionStrategyBuilder>(c =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // The player's balance as the game keeps it.
                builder.Register<CreditsUpdateProcessor>().As<ICreditsEventDispatcher>();
                // Credits changes go through the real CreditsUpdateProcessor. That is how a
                // 30-credit reward turns the session's 1000 credits into the 1030 the tests
                // expect.
                builder.RegisterDelegate(c => Answers.Of<IUserInfoEventDispatcher>(("Credits", c.Resolve<ICreditsEventDispatcher>())));
                // A guest whose gift center takes gifts without the social network; its packages are at hand.
                builder.RegisterInstance(Answers.Of<IGiftCenterSettings>(("SupportsGiftCenter", true), ("SupportsGiftsWithoutSocialFeatures", true)));
                builder.RegisterInstance(Answers.Of<IGiftCenterTutorialConfig>());
                // Preloading answers true at once, so opening does not wait on resources.
                builder.RegisterInstance(Answers.Of<IPreloadResourcesCommand>(("ExecuteAsync", Task.FromResult(true))));
                builder.RegisterInstance(Answers.Of<IFeaturedSystemGameConfigs>(("Pack1Phase2Config", new GameConfigEntity<Pack1Phase2Config>("pack1", null, null))));
                builder.RegisterInstance(Answers.Of<ISceneHolder>());
                builder.RegisterInstance(Answers.Of<IThreadGuard>());
                builder.RegisterInstance(Answers.Of<BB.Features.StyleUi.IStyleUiConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.GradualUnlock.Infrastructure.IGradualUnlockConverter>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.GameLinks.IGameLinkActionConverter>());
                // The neighbours the gift center calls on other paths (login, store, bonuses, notifications, the game's update).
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
                builder.RegisterInstance(Answers.Of<IShowUpdatePopupCommand>());
                // The inbox's other kinds of items (featured gifts, coupons) are views made from downloaded art; none come here.
                builder.RegisterInstance(Answers.Of<BB.Features.GiftCenter.Views.IInboxGiftItemViewFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.GiftCenter.Coupons.Views.IInboxCouponViewFactory>());
                builder.RegisterInstance(Answers.Of<BB.Features.FeaturedSystem.Processing.IFeatureExpirationObserver>());
                builder.RegisterInstance(Answers.Of<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>());
                // The rewards handler's steps: the gifts collected popup is not on this screen; a gift's credits take no
                // other feature's step (level-up, achievements, chef...).
                builder.RegisterInstance(Answers.Of<BB.Features.Rewards.IShowGiftsCollectedCommand>());
                RewardsHandlerTests.RefuseFeatureCommands(builder, typeof(BB.Features.Rewards.IShowGiftsCollectedCommand));
                // Runs after all defaults so a test's registrations win, and before Build, after
                // which nothing can be registered.
                register(builder);
                builder.Build();

                // The popup and controller commands are registered only in the authenticated
                // scope, so the gift center is opened from this scope rather than from the root
                // container.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // Wired before the gift center opens, so accepts made during the test's
                    // actions reach this scope's reward collector.
                    server.Rewards = scope.Resolve<IRequestCollector<RewardDto>>();
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        events, scope.Resolve<IShowingBehaviorManager>());
                    // The root controller owns the canvas and view context the gift center's popup
                    // is shown in; it is started before the open command runs.
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();

                    // Deliberately not awaited: the opening stays pending while the screen is up
                    // and ends only after screen.Cancel below, so the game's ticks drive it
                    // meanwhile.
                    var opening = scope.Resolve<IOpenGiftCenterCommand>().ExecuteAsync(root, GiftCenterOpeningParameters.Inbox);
                    // Ticks until the inbox shows its content. The server's inbox task is still
                    // pending at this point, so this checks that the inbox appears before its data
                    // arrives.
                    await AgeGateTests.TickUntil(game, () => inboxShown);
                    // The server answers once the inbox is on screen.
                    server.Inbox.SetResult(inbox);
                    await play(game, gifts, removed);
                    // Closes the gift center, which lets the opening task finish.
                    screen.Cancel();
                    await AgeGateTests.TickUntil(game, () => opening.IsCompleted);

                    // Checked before it is awaited: once the ticks stop, an unfinished opening would never end.
                    Assert.True(opening.IsCompleted);
                    // Closing through Cancel is still expected to report Completed.
                    Assert.Equal(GiftCenterResult.Completed, (await opening).Result);
                }
            }
        }

        [Fact]
        public async Task Gift_center_lists_the_servers_daily_gifts_and_collecting_one_gives_its_reward()
        {
            // Unix seconds one hour from now, so a gift with this unlock time is still counting
            // down. The credits gift's 1000 is long past.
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
            // Accepting the credits gift yields 30 credits and resets that gift's next unlock to
            // an hour from now.
            var server = new Server
            {
                Accepted = new AcceptDailyGiftsResponse
                {
                    rewards = new[] { new RewardDto { type_id = RewardType.Credits, event_id = RewardEvent.Gift, amount = 30 } },
                    dailyGifts = new Dictionary<RewardType, GiftDto> { [RewardType.Credits] = new GiftDto { unlockTime = inAnHour } }
                }
            };
            // Starts at 1000 credits; after the 30-credit reward the expected balance is 1030.
            var session = new GameSession { UserInventory = new UserInventoryModel { Credits = 1000 } };

            await InInboxAsync(server, inbox, session, builder => { }, async (game, gifts, removed) =>
            {
                // The credits gift is past its unlock time, so it is ready to collect; the power-ups gift still counts down.
                Assert.Equal(new[] { $"{RewardType.Credits} 3 ready", $"{RewardType.Powerups} 0 waits" }, gifts.Shown);

                gifts.Collect(RewardType.Credits);
                // Claiming runs asynchronously through the server call, so the game is ticked
                // until the view's collect step is reached.
                await AgeGateTests.TickUntil(game, () => gifts.Collecting.Count > 0);
                Assert.Equal(new[] { RewardType.Credits }, gifts.Collecting);
            });

            // Exactly one accept call, for the credits gift only.
            Assert.Equal(new[] { RewardType.Credits }, server.Collected);
            Assert.Equal(1030, session.UserInventory.Credits);
        }

        [Fact]
        public async Task Accepting_a_friends_gifted_item_collects_its_messages_credits_its_reward_and_takes_the_card_out()
        {
            // Accepting the gifted item yields 30 credits, which the test checks as 1000 to 1030.
            var server = new Server
            {
                AcceptedItem = new AcceptCollectionGiftResponse
                {
                    rewards = new[] { new RewardDto { type_id = RewardType.Credits, event_id = RewardEvent.Gift, amount = 30 } }
                }
            };
            var session = PlayerSession();
            var items = new GiftedItems();

            // Two friends sent the same teapot: one card for both messages.
            await InInboxAsync(server, Inbox(Gift("m1", 501, 100), Gift("m2", 501, 200)), session,
                builder => builder.RegisterInstance<IInboxGiftItemViewFactory>(items), (game, gifts, removed) =>
                {
                    // Single fails if the two messages for item 501 were split into two cards.
                    var card = items.Cards.Single();
                    card.PressAccept();
                    // Checked right after the press with no ticks in between, so removal must
                    // already have happened by the time the press returns; the fake server answers
                    // with a completed task.
                    Assert.Equal(new object[] { card.View }, removed);
                    return Task.CompletedTask;
                });

            // Both messages of the one card are accepted, in their listed order.
            Assert.Equal(new[] { "m1", "m2" }, server.AcceptedMessages);
            Assert.Equal(1030, session.UserInventory.Credits);
        }

        [Fact]
        public async Task Gifted_items_are_listed_newest_first_and_one_for_a_room_this_client_lacks_asks_for_the_update()
        {
            var items = new GiftedItems();
            var updates = new List<UpdatePopupType>();

            // The teapot is known here; item 777 belongs to a room this client does not have.
            await InInboxAsync(new Server(), Inbox(Gift("m1", 501, 100), Gift("m2", 777, 200)), PlayerSession(), builder =>
            {
                builder.RegisterInstance<IInboxGiftItemViewFactory>(items);
                // Records the third argument of ExecuteAsync, read as the update popup's type, for
                // each update prompt shown.
                builder.RegisterInstance(Answers.Of<IShowUpdatePopupCommand>(("ExecuteAsync", (Func<object[], object>)(args =>
                {
                    updates.Add((UpdatePopupType)args[2]);
                    return Task.CompletedTask;
                }))));
            }, (game, gifts, removed) =>
            {
                // Item 777 (dateCreated 200) comes before 501 (dateCreated 100), so the list is
                // newest first. 777 is missing from the session's CollectionItemsById and is
                // expected as RequiresUpdate, while 501 is known and Valid.
                Assert.Equal(new[] { (777, GiftedItemStatus.RequiresUpdate), (501, GiftedItemStatus.Valid) },
                    items.Cards.Select(c => (c.Model.GiftMessages[0].attachments[0].payload.itemId, c.Model.Status)));
                // Presses update on the first card, which is item 777's.
                items.Cards[0].PressUpdate();
                return Task.CompletedTask;
            });

            // One prompt, of the UpdateToPlay kind.
            Assert.Equal(new[] { UpdatePopupType.UpdateToPlay }, updates);
        }

        /// <summary>
        /// The player sends one card, then another with the same message and reward type: the server names the
        /// friends who can take each card, and the send screen shows those of the card asked for.
        /// </summary>
        [Fact]
        public async Task Friends_for_a_second_card_are_the_servers_friends_for_that_card_not_the_firsts()
        {
            // A separate container with only the gift center module and the friends-related
            // answers, because the friends provider is resolved directly without opening any
            // screen.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new GiftCenterModule().Load(builder);
                builder.RegisterInstance(Answers.Of<IGiftCenterSettings>(("SupportsGiftsWithoutSocialFeatures", false)));
                builder.RegisterInstance(Answers.Of<BB.Features.SocialNetwork.Friends.Communication.ISocialNetworkFriendsCenterApi>());
                builder.RegisterInstance(Answers.Of<BB.Features.SocialNetwork.Friends.ISocialNetworkFriendsDataConverter>());
                // The fake friends API reads the GiftableItem as the fourth argument and answers
                // with a single friend named after its Id. Each answer therefore shows which item
                // it was asked for.
                builder.RegisterInstance(Answers.Of<BB.Features.Communication.Friends.IFriendsApi>(("GetAllFriendsAsync", (Func<object[], object>)(args =>
                    Task.FromResult(new BB.Features.Communication.Friends.Dto.GetAllFriendsResponse { friends = new[]
                    {
                        new BB.Features.Communication.Friends.Dto.UsersDto { userId = "friend of " + ((GiftableItem)args[3]).Id, avatar = new BB.Features.User.Avatar.Dtos.UserAvatarDto() }
                    } })))));
                builder.Build();

                var friends = container.Resolve<BB.Features.GiftCenter.Communication.IFriendsProvider>();
                // The first answer, for item 501, is discarded. The second request uses the same
                // message and reward type with item 777, so a result reused from the first call
                // would give "friend of 501".
                await friends.GetFriendsAsync(MessageType.Gift, RewardType.Collection, new GiftableItem { Id = 501 });
                var second = await friends.GetFriendsAsync(MessageType.Gift, RewardType.Collection, new GiftableItem { Id = 777 });

                Assert.Equal(new[] { "friend of 777" }, second.Select(f => f.UserId));
            }
        }
    }
}
