/*
 * Runs the room chat through its real Autofac modules and through its models directly. The Channel
 * class plays the room's messaging link: it keeps typed handlers by message type, calls them at
 * once on Deliver, and records every send, so a test can push server messages in and read the
 * client's sends back. The view classes raise the player's actions (submit, tap) as plain events.
 * The tests check that the mobile chat's notification mute is released on hiding, that blocked and
 * blank messages are dropped while submitted text goes out, that the message list trims at its
 * threshold with balanced row events, and that a refused block keeps the user unblocked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;
using BB.Environment;
using BB.Features.Chat.Communication;
using BB.Features.Chat.Composition;
using BB.Features.Chat.Moderation;
using BB.Features.Chat.Moderation.Admin;
using BB.Features.Chat.Dto;
using BB.Features.Chat.Messenger;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Communication.StaticData;
using BB.Features.Models;
using BB.Features.Communication.StaticData.Dto;
using BB.Messaging;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.Chat;
using BB.Features.Chat.Behaviors;
using BB.Features.Chat.Emoticons;
using BB.Features.Chat.Messages;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Views;
using BB.Features.CustomGlyph;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.IdentityVerification;
using BB.Features.InGameNotifications;
using BB.Features.Inventory;
using BB.Features.Settings;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using ContentSystem;
using Core.Settings;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Tests
{
    public class ChatTests
    {
        /// <summary>The messaging channel of the room: delivers the server's chat messages and keeps what the client sends.</summary>
        private class Channel : IMessenger, IMessagingService
        {
            /// <summary>
            /// Registrations in subscription order, each paired with its message type. The handler
            /// is stored as Delegate so one list can hold handlers for any payload type; Deliver
            /// picks them out again by type string and by a cast.
            /// </summary>
            private readonly List<(string Type, Delegate Handler)> _handlers = new List<(string, Delegate)>();
            /// <summary>
            /// Every command and request passed to Send or SendAsync, in call order. The panel test
            /// asserts on this list after the player submits.
            /// </summary>
            public readonly List<(string Command, MessagingServiceRequest Request)> Sent = new List<(string, MessagingServiceRequest)>();

            /// <summary>
            /// Nothing is deduplicated: subscribing the same handler twice adds two entries, and
            /// Deliver then calls it twice.
            /// </summary>
            public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> handler, string messageType)
            {
                _handlers.Add((messageType, handler));
                return new SubscriptionToken<TPayload>(this, handler);
            }

            /// <summary>
            /// Removes every entry whose delegate equals the handler, whatever message type it was
            /// registered under.
            /// </summary>
            public void Unsubscribe<TPayload>(Action<Message<TPayload>> handler) => _handlers.RemoveAll(h => h.Handler.Equals(handler));
            /// <summary>
            /// Records the send synchronously and returns a completed task, so the send is already
            /// in Sent when the caller returns, even if it never awaits.
            /// </summary>
            public Task SendAsync(string command, MessagingServiceRequest request) { Send(command, request); return Task.CompletedTask; }
            public void Send(string command, MessagingServiceRequest request) => Sent.Add((command, request));

            /// <summary>
            /// Handlers run synchronously on the caller's thread, so the message list can be
            /// asserted on right after Deliver returns.
            /// </summary>
            public void Deliver<TPayload>(string type, TPayload payload)
            {
                // Iterates over a snapshot. A handler that subscribes or unsubscribes while being
                // called would otherwise change the list during enumeration and make the foreach
                // throw.
                foreach (var (t, handler) in _handlers.ToArray())
                {
                    // Both the type string and the payload type must match. A handler registered
                    // for the same type with another payload type is skipped without error.
                    if (t == type && handler is Action<Message<TPayload>> typed)
                    {
                        typed(new Message<TPayload>(type, payload));
                    }
                }
            }

            /// <summary>
            /// Both event accessors discard their subscribers, so neither Disconnected nor
            /// ProcessMessageError ever fires here.
            /// </summary>
            public event Action<MessagingDisconnectedEventArgs> Disconnected { add { } remove { } }
            public event Action<string, Exception> ProcessMessageError { add { } remove { } }
            public bool IsConnected => true;
            /// <summary>
            /// Returns the channel itself, so subscriptions made through Messenger and sends made
            /// through the service land on the same object.
            /// </summary>
            public IMessenger Messenger => this;
            public IMessageServiceLifecycle ServiceLifecycle => null;
            public MessagingState State => default;
            /// <summary>
            /// Connecting and disconnecting throw NotSupportedException. The chat under test only
            /// subscribes and sends.
            /// </summary>
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MessagingDisconnectResult> DisconnectAsync() => throw new NotSupportedException();
            public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => throw new NotSupportedException();
        }

        /// <summary>The room's badge provider (the bingo room and slots parts register theirs): nobody has a badge.</summary>
        private class NoBadges : IAchievementBadgeProvider
        {
            /// <summary>
            /// Ignores userId and place and gives every user the same empty badge instance.
            /// </summary>
            public AchievementBadgeBase GetBadge(string userId, AchievementBadgePlace place) => EmptyAchievementBadge.Default;
        }

        /// <summary>What the chat reads of the server's static data (no purchasable smilies) and of the
        /// host's browser and the moderation calls, none of which this job uses.</summary>
        public class NoSmilies : DispatchProxy
        {
            /// <summary>
            /// DispatchProxy sends every interface call here. The Smilies property getter, compiled
            /// as get_Smilies, gets an empty read-only dictionary; every other member returns null.
            /// One class backs four interfaces because it matches on the member name alone.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_Smilies" ? new ReadOnlyDictionary<string, SmileyDto>(new Dictionary<string, SmileyDto>()) : null;
        }

        /// <summary>The chat window: the player types and submits a message.</summary>
        private class ChatWindow : UiControl, IChatView
        {
            /// <summary>
            /// The window's own node and its Placeholder are two separate ContainerNodes on the
            /// same game.
            /// </summary>
            public ChatWindow(Game game) : base(new ContainerNode(game), null) => Placeholder = new ContainerNode(game);

            /// <summary>
            /// Each event starts with an empty handler, so raising it needs no null check even
            /// before the chat subscribes.
            /// </summary>
            public event Action<string> SubmitMessage = m => { };
            /// <summary>
            /// Raises SubmitMessage synchronously, as the player's submit would.
            /// </summary>
            public void Submit(string message) => SubmitMessage(message);
            public event Action<ChatTabs> TabChaged = t => { };
            public event Action LoginClicked = () => { };
            public event Action CloseClicked = () => { };
            public ChatTabs ChatTab { set { } }
            public ContainerNode Placeholder { get; }
            /// <summary>
            /// Matches the 400 by 600 size given to the MessagesDataModel in MessageList.
            /// </summary>
            public Size Size => new Size(400, 600);
            public IChatSounds Sounds => null;
            public int MessageSmallFontSize => 14;
            public int MessageMiddleFontSize => 16;
            public int MessageBigFontSize => 18;
            public string FontName => "chat";
            public void Show() { }
            public void AnimatedShow() { }
            public void Hide() { }
            public void Focus() { }
            public void NeedLogin() { }
            public void InsertText(string text) { }
            public void StartLoading() { }
            public void StopLoading() { }
            public void ShowDisabledText() { }
            public void HideDisabledText() { }
        }

        /// <summary>The chat's message list; its rows are the chat's own data model (the engine stand-in lays out no glyphs).</summary>
        private class MessageList : UiControl, IMessagesPanelView
        {
            public MessageList(Game game) : base(new ContainerNode(game), null)
            {
                var symbols = new GlyphMapSymbolsMapper();
                // The same symbols mapper instance goes to the custom glyph map and to the data
                // model. The model is built here, not resolved, so tests can read its rows
                // directly.
                DataModel = new MessagesDataModel(new ChatConfig(), new CustomTtfGlyphMap(new TtfGlyphMap(), symbols), symbols, new Size(400, 600), new CurrentThreadEnvironment());
            }

            public MessagesDataModel DataModel { get; }
            public event Action<MessageViewModel, Vector2D> MessageClicked = (m, p) => { };
            public event Action UnselectMessage = () => { };
            public IDataViewBinding DataViewBinding { set { } }
            /// <summary>
            /// A menu answered from no name/answer pairs.
            /// </summary>
            public IMessageMenu MessageMenu { get; } = TournamentsTests.Answers.Of<IMessageMenu>();
            /// <summary>
            /// A plain settable flag. The panel test waits for the chat to set it before delivering
            /// messages.
            /// </summary>
            public bool Enable { get; set; }
            public void ChangeParameters(int fontSize, bool emoticonsEnabled) { }
            public void ShowMessageMenu(ContainerNode container, MessageModel model, UserAvatarViewModel avatarModel, Vector2D point) { }
        }

        /// <summary>The chat's open button; the player taps it.</summary>
        private class ChatButton : UiControl, IChatButtonView
        {
            public ChatButton(Game game) : base(new ContainerNode(game), null) { }

            public event Action OpenChat = () => { };
            /// <summary>
            /// Raises OpenChat synchronously, as the player's tap would.
            /// </summary>
            public void Tap() => OpenChat();
            public void Notify() { }
        }

        /// <summary>
        /// Open, then hide, the mobile chat and count the notification mutes still held afterwards.
        /// </summary>
        [Fact]
        public void Leaving_the_room_with_the_phone_chat_open_lets_team_notifications_show_again()
        {
            var game = new AgeGateTests.TestGame();
            game.Initialize();
            var button = new ChatButton(game);
            // Counts outstanding mutes: each Disable call adds one, and disposing the handle it
            // returned takes one away.
            var muted = 0;
            // The UI factory's Create answers with the button, the chat views factory answers with
            // a new window, and Disable is answered by a function so each call can be counted.
            var behavior = new MobileChatShowingBehavior(TournamentsTests.Answers.Of<IUiFactory>(("Create", button)), new NavigationStack(),
                TournamentsTests.Answers.Of<IChatViewsFactory>(("CreateChatView", new ChatWindow(game))),
                TournamentsTests.Answers.Of<INotificationService>(("Disable", (Func<object[], object>)(_ =>
                {
                    muted++;
                    // The handle runs the decrement when disposed. A hide that never disposes it
                    // leaves muted at 1.
                    return new Monosyne.Utils.DisposableSource(() => muted--);
                }))));
            // The behavior must be created on its two nodes before Show and the tap.
            behavior.Create(new ContainerNode(game), new ContainerNode(game));
            behavior.Show();
            // Tapping opens the chat; the test expects the mute to be taken on this path.
            button.Tap();

            behavior.Hide();

            // Zero means every mute taken while the chat was open was released by Hide.
            Assert.Equal(0, muted);
        }

        /// <summary>
        /// Composes the chat panel from ChatModule, delivers three room messages, checks which
        /// reach the list, then submits one.
        /// </summary>
        [Fact]
        public async Task Chat_panel_shows_the_rooms_messages_and_sends_the_players_message_through_the_channel()
        {
            var channel = new Channel();
            var game = new AgeGateTests.TestGame();
            var window = new ChatWindow(game);
            var list = new MessageList(game);
            // One event stream, built with nulls and default settings, shared by every ViewContext
            // the factory below makes.
            var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);
            // The container is disposed at the end of the block. The window and list are
            // registered ExternallyOwned, so that disposal leaves them alone.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChatModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                // Registered as IMessagingService. The chat's subscriptions and sends both reach
                // this channel through its Messenger property.
                builder.RegisterInstance<IMessagingService>(channel);
                builder.RegisterInstance<IAchievementBadgeProvider>(new NoBadges());
                builder.RegisterInstance<IChatView>(window).ExternallyOwned();
                builder.RegisterInstance<IMessagesPanelView>(list).ExternallyOwned();
                // Resolved lazily, from the built container itself.
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterInstance<Game>(game);
                builder.RegisterInstance(new AuthenticationInfo());
                builder.RegisterInstance(new NavigationStack());
                // The player's chat settings: none stored yet, so each takes its default.
                builder.RegisterInstance(new UserSettingsProvider(TournamentsTests.Answers.Of<IKeyValueStorage>(("TryGet", (Func<MethodInfo, object[], object>)((method, args) =>
                {
                    // TryGet is generic; its first type argument is the stored type, and args[1]
                    // is its out parameter.
                    var type = method.GetGenericArguments()[0];
                    // Writes the type's default (zero for a value type, null otherwise) and
                    // returns false, so every read is a miss.
                    args[1] = type.IsValueType ? Activator.CreateInstance(type) : null;
                    return false;
                })))));
                // Each ViewContext is built per view and tag, resolving the navigation stack and
                // showing behavior manager from the container at that moment.
                builder.RegisterDelegate(c => new ViewContextFactory((view, tag) => new ViewContext(view, c.Resolve<NavigationStack>(),
                    new ThreadGuard(new CurrentThreadEnvironment()), events, c.Resolve<IShowingBehaviorManager>(), tag)));
                // Each call builds a new strategy builder with null collaborators and no error
                // converters.
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // All four interfaces are backed by NoSmilies, so only the smilies lookup returns
                // a value.
                builder.RegisterInstance(DispatchProxy.Create<IStaticDataRepository, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IChatApi, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IBrowser, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IAdminPage, NoSmilies>());
                // The emoticon, turn-in and badge symbol art are scenes the engine stand-in has not; the player's
                // neighbours (device, friends, avatars, clipboard, login) take no part in this job.
                builder.RegisterInstance(TournamentsTests.Answers.Of<IEmoticonsProvider>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<ITurnInSymbolProvider>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IAchievementBadgeSymbolProvider>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IDeviceInfo>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IContentProvider>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IBingoSocialNetworkSettings>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<ITriggerFeatureWithSocialLoginCommand>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IUserAvatarViewModelFactory>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IClipboard>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IOpenFriendInventoryCommand>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<ISocialNetworkFriendsCommunicationService>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<IBingoSocialRelationsAnalytics>());
                // The player is user "1" with no moderators. User "9" is on the block list, so
                // Bob's message below is expected to be dropped.
                builder.RegisterInstance(new GameSession
                {
                    UserProfile = new UserProfileModel { UserId = "1" }, Moderators = new HashSet<string>(), GameInfo = new GameInfoModel { BlockList = { "9" } }
                });
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<ICreateControllerCommand, CreateControllerCommand>();
                builder.Build();

                // The game is initialised after the container is built and before the canvas is
                // created and added.
                game.Initialize();
                var canvas = new ContainerNode(game);
                game.AddComponent(canvas);
                // A view context for the canvas, tagged "Room".
                var viewContext = container.Resolve<ViewContextFactory>()(canvas, "Room");
                var factory = container.Resolve<IControllerFactory>();
                // The root controller gets the canvas and context and is started before the chat
                // panel is added under it.
                var root = factory.CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                root.Start();
                // The room info provider has no answers. The panel gets the same context and
                // canvas as the root.
                container.Resolve<ICreateControllerCommand>().CreateAndAddController<ChatPanelController, ChatPanelController.Parameters>(
                    root, new ChatPanelController.Parameters(TournamentsTests.Answers.Of<IRoomInfoProvider>(), null, 1), viewContext: viewContext, canvas: canvas);
                // The chat tab starts with the panel.
                await AgeGateTests.TickUntil(game, () => list.Enable);

                // Ann's message is the one expected through. Bob's sender is on the block list,
                // and Cid's text is only spaces.
                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "8", username = "Ann", text = "hello room" });
                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "9", username = "Bob", text = "blocked player" });
                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "10", username = "Cid", text = "   " });

                // One row: the blocked and blank messages added nothing.
                Assert.Equal(1, list.DataModel.RowsCount);
                // Row 0, column 0 holds the one message.
                var message = list.DataModel.GetData(new Index(0, 0)).Model;
                Assert.Equal("8", message.UserId);
                // Contains rather than Equal, so the test still passes if the displayed message
                // carries more than the raw text.
                Assert.Contains("hello room", message.Message);

                // The send is recorded synchronously, so it can be asserted without awaiting
                // anything.
                window.Submit("good luck");

                // Exactly one send. Receiving messages caused none.
                var sent = Assert.Single(channel.Sent);
                Assert.Equal("CHAT_MESSAGE", sent.Command);
                // The request must be a SendMessageDto carrying the typed text unchanged.
                Assert.Equal("good luck", Assert.IsType<SendMessageDto>(sent.Request).text);
            }
        }

        /// <summary>
        /// Fills a message model one past its configured threshold and checks that the row events
        /// balance the row count.
        /// </summary>
        [Fact]
        public void A_full_message_list_tells_the_table_the_oldest_row_is_gone_when_a_new_message_comes_in()
        {
            var model = new MessageList(new AgeGateTests.TestGame()).DataModel;
            // Mirrors the row count a table would hold if it only followed the insert and remove
            // events.
            var tableRows = 0;
            model.RowsInserted += (row, count) => tableRows += count;
            model.RowsRemoved += (row, count) => tableRows -= count;

            // The bound is inclusive, so for a threshold of N the loop adds N + 1 messages, one
            // more than the model keeps.
            for (var i = 0; i <= new ChatConfig().MessageChatThreshold; i++)
            {
                // Plain text with the same value in both message fields, and an empty badge.
                model.AddMessage(new MessageModel { UserId = "8", UserName = "Ann", Message = "hello " + i, MessageWithEncodedSmilies = "hello " + i, AchievementBadge = EmptyAchievementBadge.Default });
            }

            // The model holds exactly the threshold after the extra message, so the oldest row was
            // dropped.
            Assert.Equal(new ChatConfig().MessageChatThreshold, model.RowsCount);
            // If the drop were not reported through RowsRemoved, tableRows would be one more than
            // RowsCount.
            Assert.Equal(model.RowsCount, tableRows);
        }

        /// <summary>
        /// Resolves the moderation facade from ChatModule with a chat API whose block call fails.
        /// </summary>
        [Fact]
        public async Task A_block_the_server_refuses_leaves_the_player_unblocked()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChatModule().Load(builder);
                // BlockUserAsync answers with a task that has already faulted with
                // InvalidOperationException("refused").
                builder.RegisterInstance(TournamentsTests.Answers.Of<IChatApi>(("BlockUserAsync", Task.FromException<BlockUserResponse>(new InvalidOperationException("refused")))));
                builder.RegisterInstance(DispatchProxy.Create<IBrowser, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IAdminPage, NoSmilies>());
                // A session whose game info has no block entries.
                builder.RegisterInstance(new GameSession { GameInfo = new GameInfoModel() });
                builder.Build();
                var moderation = container.Resolve<IModerationFacade>();

                // The failure reaches the caller as the same exception type.
                await Assert.ThrowsAsync<InvalidOperationException>(() => moderation.BlockUserAsync("9"));

                // User "9" must not count as blocked after the server refused.
                Assert.False(moderation.IsBlocked("9"));
            }
        }
    }
}
