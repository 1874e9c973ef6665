using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Environment;
using BB.EventBus;
using BB.Features.Pvp.Composition;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Messaging;
using Ioc;
using Ioc.Autofac;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class PvpDuelTests
    {
        /// <summary>The duel server as the messaging service shows it: it accepts the connection and pushes duel messages.</summary>
        private class DuelServer : IMessagingService, IMessenger
        {
            private readonly List<(string Type, Delegate Handler)> _subscriptions = new List<(string, Delegate)>();
            public readonly List<string> Sent = new List<string>();

            public event Action<MessagingDisconnectedEventArgs> Disconnected;
            public event Action<string, Exception> ProcessMessageError;
            public bool IsConnected { get; private set; }
            public IMessenger Messenger => this;
            public IMessageServiceLifecycle ServiceLifecycle => null;
            public MessagingState State => IsConnected ? MessagingState.Connected : MessagingState.Disconnected;

            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default)
            {
                IsConnected = true;
                return Task.FromResult(MessagingConnectResult.Successful(1, "duel-7"));
            }

            public Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default)
                => ConnectAsync(gameType, accessToken, cancellationToken);

            public Task<MessagingDisconnectResult> DisconnectAsync()
            {
                IsConnected = false;
                return Task.FromResult(MessagingDisconnectResult.Successful());
            }

            public Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args) => DisconnectAsync();

            public SubscriptionToken<TPayload> Subscribe<TPayload>(Action<Message<TPayload>> asyncHandler, string messageType)
            {
                _subscriptions.Add((messageType, asyncHandler));
                return new SubscriptionToken<TPayload>(this, asyncHandler);
            }

            public void Unsubscribe<TPayload>(Action<Message<TPayload>> asyncHandler)
                => _subscriptions.RemoveAll(s => Equals(s.Handler, asyncHandler));

            public Task SendAsync(string command, MessagingServiceRequest request)
            {
                Send(command, request);
                return Task.CompletedTask;
            }

            public void Send(string command, MessagingServiceRequest request) => Sent.Add(command);

            public void Push<TPayload>(string messageType, TPayload payload)
            {
                foreach (var subscription in _subscriptions.Where(s => s.Type == messageType).ToList())
                {
                    ((Action<Message<TPayload>>) subscription.Handler)(new Message<TPayload>(messageType, payload));
                }
            }
        }

        private static IContainer ComposeDuel(DuelServer server)
        {
            IContainer container = new AutofacContainer();
            var builder = container.CreateBuilder();
            new PvpDuelCompositionModule().Load(builder);
            // The duel's communication as the real-duel module registers it at bootstrap, over the
            // server's messaging service (its decorating resolver is left out here).
            builder.Register<IPvpDuelCommunicationService, PvpDuelCommunicationService>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelNetworkConnector, IxtalorPvpDuelNetworkConnector>();
            builder.RegisterInstance<IMessagingService>(server);
            builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
            builder.Build();
            return container;
        }

        private static void WaitFor(Func<bool> condition)
        {
            var started = DateTime.UtcNow;
            while (!condition() && DateTime.UtcNow - started < TimeSpan.FromSeconds(5))
            {
                Thread.Sleep(5);
            }
        }

        [Fact]
        public async Task Duel_messages_of_the_server_reach_the_duel_event_bus_subscribers_until_disconnect()
        {
            var server = new DuelServer();
            using (var container = ComposeDuel(server))
            {
                var communication = container.Resolve<IPvpDuelCommunicationService>();
                var bus = container.Resolve<IPvpDuelEventBus>();
                var starts = new List<PvpDuelStartDto>();
                var finishes = new List<PvpDuelFinishDto>();
                var sent = 0;
                bus.SubscribeCallback<PvpDuelStartDto>(starts.Add);
                bus.SubscribeCallback<PvpDuelFinishDto>(finishes.Add);
                bus.SubscribeCallback<PvpDuelMessageSentEvent>(_ => sent++);

                var connected = await communication.ConnectAsync(CancellationToken.None);
                Assert.True(connected.IsCompleted);
                Assert.True(connected.Result.IsSuccessful);
                Assert.Equal("duel-7", connected.Result.Data.GameId);

                server.Push("ROUND_START", new PvpDuelStartDto { roundId = "round-1", roundStartCountdownSec = 3 });
                // Balls announced before anyone listens are kept by the duel's historical subject.
                server.Push("BALL_CHUNK_ANNOUNCED", new PvpBallsDto { numbers = new[] { 7, 42 } });
                communication.Send("BINGO_CALL");
                server.Push("ROUND_FINISH", new PvpDuelFinishDto { roundId = "round-1", roundFinishType = "BINGO" });
                var balls = new List<PvpBallsDto>();
                bus.SubscribeCallback<PvpBallsDto>(balls.Add);
                WaitFor(() => finishes.Count == 1 && balls.Count == 1 && sent == 1);

                Assert.Equal("round-1", Assert.Single(starts).roundId);
                Assert.Equal("BINGO", Assert.Single(finishes).roundFinishType);
                Assert.Equal(new[] { 7, 42 }, Assert.Single(balls).numbers);
                Assert.Equal(new[] { "BINGO_CALL" }, server.Sent);
                Assert.Equal(1, sent);

                await communication.DisconnectAsync(CancellationToken.None);
                Assert.False(server.IsConnected);
                server.Push("ROUND_START", new PvpDuelStartDto { roundId = "round-2" });
                Thread.Sleep(50);
                Assert.Single(starts);
            }
        }
    }
}
