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
using BB.Features.Chat.Moderation.Admin;
using BB.Features.Chat.Dto;
using BB.Features.Chat.Messenger;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Models;
using BB.Features.Communication.StaticData.Dto;
using BB.Messaging;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    public class ChatTests
    {
        /// <summary>The messaging channel of the room: delivers the server's chat messages and keeps what the client sends.</summary>
        private class Channel : IMessenger, IMessagingService
        {
            private readonly List<(string Type, Delegate Handler)> _handlers = new List<(string, Delegate)>();
            public readonly List<(string Command, MessagingServiceRequest Request)> Sent = new List<(string, MessagingServiceRequest)>();

            public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> handler, string messageType)
            {
                _handlers.Add((messageType, handler));
                return new SubscriptionToken<TPayload>(this, handler);
            }

            public void Unsubscribe<TPayload>(Action<Message<TPayload>> handler) => _handlers.RemoveAll(h => h.Handler.Equals(handler));
            public Task SendAsync(string command, MessagingServiceRequest request) { Send(command, request); return Task.CompletedTask; }
            public void Send(string command, MessagingServiceRequest request) => Sent.Add((command, request));

            public void Deliver<TPayload>(string type, TPayload payload)
            {
                foreach (var (t, handler) in _handlers.ToArray())
                {
                    if (t == type && handler is Action<Message<TPayload>> typed)
                    {
                        typed(new Message<TPayload>(type, payload));
                    }
                }
            }

            public event Action<MessagingDisconnectedEventArgs> Disconnected { add { } remove { } }
            public event Action<string, Exception> ProcessMessageError { add { } remove { } }
            public bool IsConnected => true;
            public IMessenger Messenger => this;
            public IMessageServiceLifecycle ServiceLifecycle => null;
            public MessagingState State => default;
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task<MessagingDisconnectResult> DisconnectAsync() => throw new NotSupportedException();
            public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => throw new NotSupportedException();
        }

        /// <summary>The room's badge provider (the bingo room and slots parts register theirs): nobody has a badge.</summary>
        private class NoBadges : IAchievementBadgeProvider
        {
            public AchievementBadgeBase GetBadge(string userId, AchievementBadgePlace place) => EmptyAchievementBadge.Default;
        }

        /// <summary>What the chat reads of the server's static data (no purchasable smilies) and of the
        /// host's browser and the moderation calls, none of which this job uses.</summary>
        public class NoSmilies : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_Smilies" ? new ReadOnlyDictionary<string, SmileyDto>(new Dictionary<string, SmileyDto>()) : null;
        }

        /// <summary>No engine scenes here; the messenger loads none.</summary>
        private class NoScenes : IUiFactory
        {
            public TView Create<TView>(bool initialize = true) where TView : IContentView => throw new NotSupportedException();
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => throw new NotSupportedException();
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView => throw new NotSupportedException();
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView => throw new NotSupportedException();
        }

        [Fact]
        public void Chat_shows_the_rooms_messages_and_sends_the_players_message_through_the_channel()
        {
            var channel = new Channel();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new ChatModule().Load(builder);
                builder.RegisterInstance<IMessagingService>(channel);
                builder.RegisterInstance<IAchievementBadgeProvider>(new NoBadges());
                builder.RegisterInstance<IUiFactory>(new NoScenes());
                builder.RegisterInstance(DispatchProxy.Create<IStaticDataRepository, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IChatApi, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IBrowser, NoSmilies>());
                builder.RegisterInstance(DispatchProxy.Create<IAdminPage, NoSmilies>());
                builder.RegisterInstance(new GameSession { Moderators = new HashSet<string>(), GameInfo = new GameInfoModel { BlockList = { "9" } } });
                builder.Build();

                var messenger = container.Resolve<IChatMessenger>();
                var shown = new List<MessageModel>();
                messenger.MessageReceived.Subscribe(shown.Add);

                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "8", username = "Ann", text = "hello room" });
                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "9", username = "Bob", text = "blocked player" });
                channel.Deliver("CHAT_MESSAGE", new ReceivedMessageDto { userid = "10", username = "Cid", text = "   " });

                var message = Assert.Single(shown);
                Assert.Equal("8", message.UserId);
                Assert.Contains("hello room", message.Message);

                messenger.SendMessage("good luck");

                var sent = Assert.Single(channel.Sent);
                Assert.Equal("CHAT_MESSAGE", sent.Command);
                Assert.Equal("good luck", Assert.IsType<SendMessageDto>(sent.Request).text);
            }
        }
    }
}
