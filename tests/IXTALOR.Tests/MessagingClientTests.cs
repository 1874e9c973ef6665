/*
 * Drives the messaging, nucleus and game clients end to end against a LoopbackNode on the local
 * machine. Each test points a client at the node's base URL and lets it run matching and sign-in
 * over HTTP. The test then plays the node's side of the STOMP-over-WebSocket session, accepting
 * the socket and writing raw frames. Afterwards it compares the requests the node recorded and the
 * events gathered by the shared Observer with what the client should have done. Connect is started
 * first and awaited only after AcceptStomp, because the client's connect cannot finish until the
 * node takes the socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Authorization;
using IXTALOR.Matching;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Nucleus.Endpoint;
using IXTALOR.Stomp.Protocols;
using IXTALOR.Transports;
using Xunit;

namespace IXTALOR.Tests
{
    public class MessagingClientTests
    {
        /// <summary>
        /// Upper bound for every wait on the client or the node, so a test that hangs fails after
        /// ten seconds instead of blocking the run.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly JsonFormatter _formatter = new JsonFormatter();
        /// <summary>
        /// One Observer serves as every observer a client takes, so its Events mix connection,
        /// delivery and matching reports; xUnit builds a new class instance per test, so Events
        /// starts empty in each test.
        /// </summary>
        private readonly Observer _observer = new Observer();

        /// <summary>
        /// Hands out a factory rather than a connection so the client can build a fresh Connection,
        /// with its own SessionStorage, each time it needs one.
        /// </summary>
        private Func<IConnection<Message<string>>> ConnectionFactory =>
            () => new Connection<Message<string>>(new WebSocketTransportFactory(), new StompProtocolFactory(), new SessionStorage());

        /// <summary>
        /// Matching posts to BaseUrl + "/match", and the shared Observer fills both observer
        /// parameters; a test that needs its own STOMP protocol factory passes connectionFactory,
        /// and null falls back to ConnectionFactory.
        /// </summary>
        private MessagingClient CreateMessagingClient(LoopbackNode node, Func<IConnection<Message<string>>> connectionFactory = null)
        {
            return new MessagingClient(
                new MessagingMatchingApi(() => new HttpClient(), _formatter, _observer, node.BaseUrl, "/match"),
                connectionFactory ?? ConnectionFactory,
                new MessagingClientSettings(TransportType.WebSocket, TransferMode.Text),
                new AuthorizationService(() => new HttpClient(), _formatter),
                _observer,
                _observer);
        }

        /// <summary>
        /// A game client whose match names the game "bingo-00042" on the node.
        /// </summary>
        private IxtalorClient CreateGameClient(LoopbackNode node, IxtalorClientSettings settings)
        {
            // The match reply uses the game client's field names, and gameServerAddress points
            // back at this node's /node path, so sign-in and the socket reach the same listener.
            node.MatchResponse = $"{{\"gameAccessToken\":\"tok\",\"gameId\":\"bingo-00042\",\"gameServerAddress\":\"{node.BaseUrl}/node\"}}";
            return new IxtalorClient(new MatchingApi(() => new HttpClient(), _formatter, _observer, node.BaseUrl, "/match"),
                ConnectionFactory, settings, new AuthorizationService(() => new HttpClient(), _formatter), _observer, _observer);
        }

        /// <summary>
        /// Match reply in the messaging client's field names; the destination given here is the one
        /// each test later expects in AcceptStomp.
        /// </summary>
        private static string MatchFor(LoopbackNode node, string destination) =>
            $"{{\"token\":\"tok\",\"address\":\"{node.BaseUrl}/node\",\"destination\":\"{destination}\"}}";

        [Fact]
        public async Task ClientMatchesSignsInConnectsAndReceivesAMessageFromTheNode()
        {
            using var node = new LoopbackNode();
            node.MatchResponse = MatchFor(node, "/game/room-00042");
            using var client = CreateMessagingClient(node);
            var connected = new TaskCompletionSource<string>();
            var received = new TaskCompletionSource<Message<string>>();
            client.Connected += id => connected.TrySetResult(id);
            client.Received += m => { received.TrySetResult(m); return Task.CompletedTask; };

            // The header reaches only matching: the recorded /match request carries the player
            // value, while the later sign-in and socket requests show an empty player.
            var connecting = client.Connect(new Dictionary<string, string> { { "X-Player", "ann" } }, CancellationToken.None);
            var socket = await node.AcceptStomp("/game/room-00042");
            await connecting.WaitAsync(Timeout);

            Assert.Equal("/game/room-00042", await connected.Task.WaitAsync(Timeout));
            Assert.True(client.IsConnected);
            Assert.Equal("s-1", client.SessionId);
            // The order must be match, then sign-in at /node/auth, then the WebSocket request
            // whose socket_session is the same s-1 that SessionId reports.
            Assert.Equal(new[] { "POST /match player=ann", "POST /node/auth player=", "GET /node/websocket?socket_session=s-1 player=" },
                node.Requests.ToArray());

            // A STOMP MESSAGE frame is header lines, a blank line, the body and a NUL terminator;
            // the custom Message-Entity-Type header must arrive unchanged in Message.Headers.
            await LoopbackNode.SendText(socket,
                "MESSAGE\nsubscription:0\nmessage-id:7\ndestination:/game/room-00042\nMessage-Entity-Type:hello\n\n{\"x\":1}\0");
            var message = await received.Task.WaitAsync(Timeout);
            Assert.Equal("{\"x\":1}", message.Payload);
            Assert.Equal("hello", message.Headers["Message-Entity-Type"]);
        }

        [Fact]
        public async Task GuaranteedSendCompletesOnlyWithTheNodesReceiptAndDisconnectClosesGracefully()
        {
            using var node = new LoopbackNode();
            // With the Individual delivery strategy each SEND carries its own receipt header, and
            // Send completes only when that receipt comes back.
            var settings = new NucleusClientSettings(TransportType.WebSocket, TransferMode.Text, null, null, false,
                DeliveryStrategyType.Individual, false, 0, 0, 0, 100, 1f, 0, null);
            using var client = new NucleusClient(ConnectionFactory, settings,
                new AuthorizationService(() => new HttpClient(), _formatter), _observer, _observer);
            // Builds the endpoint directly and skips matching; the destination is the one asserted
            // on the SEND frame, and the last argument is the sign-in path under /node.
            var endpoint = new DefaultConnectionEndpoint(node.BaseUrl + "/node", "tok", null, "/game/room-1", "/auth");

            var connecting = client.Connect(endpoint, CancellationToken.None);
            var socket = await node.AcceptStomp("/game/room-1");
            await connecting.WaitAsync(Timeout);

            var sending = client.Send(new Message<string>("{\"bet\":5}",
                new Dictionary<string, string> { { "Message-Entity-Type", "bet" } }), CancellationToken.None);
            var send = await LoopbackNode.ReceiveText(socket);
            Assert.StartsWith("SEND\n", send);
            Assert.Contains("Message-Entity-Type:bet\n", send);
            Assert.Contains("destination:/game/room-1\n", send);
            Assert.EndsWith("\n\n{\"bet\":5}\0", send);
            // Reads the receipt id the client chose, so the node can answer that exact id later.
            var receipt = Regex.Match(send, "receipt:(.*)\n").Groups[1].Value;

            // After 200 ms with no RECEIPT the send must still be pending, which shows completion
            // waits for the node.
            await Task.Delay(200);
            Assert.False(sending.IsCompleted);
            // A receipt for an unknown id does not complete the send; the client reports it as
            // DeliveryError WrongOrder and keeps waiting for the right one.
            await LoopbackNode.SendText(socket, "RECEIPT\nreceipt-id:other\n\n\0");
            await LoopbackNode.SendText(socket, $"RECEIPT\nreceipt-id:{receipt}\n\n\0");
            await sending.WaitAsync(Timeout);
            Assert.Contains("DeliveryError WrongOrder", _observer.Events);

            // Disconnect sends DISCONNECT and waits for receipt "disconnect"; the null from
            // ReceiveText shows the socket was closed after that receipt.
            var disconnecting = client.Disconnect();
            var disconnect = await LoopbackNode.ReceiveText(socket);
            Assert.StartsWith("DISCONNECT\n", disconnect);
            await LoopbackNode.SendText(socket, "RECEIPT\nreceipt-id:disconnect\n\n\0");
            Assert.Null(await LoopbackNode.ReceiveText(socket));
            await disconnecting.WaitAsync(Timeout);
            Assert.Equal(NucleusClientState.Disconnected, client.State);
        }

        [Fact]
        public async Task NodeClosingTheSocketMakesTheClientRenewItsSessionReconnectAndSkipRepeatedMessages()
        {
            using var node = new LoopbackNode();
            node.MatchResponse = MatchFor(node, "/game/room-2");
            // The history is shared by every connection the factory builds, so message ids seen
            // before the reconnect are still known after it; that is what lets the repeated
            // message-id 7 be dropped.
            var history = new StompMessageHistory();
            using var client = CreateMessagingClient(node, () => new Connection<Message<string>>(
                new WebSocketTransportFactory(), new StompProtocolFactory(history), new SessionStorage()));
            var events = new List<string>();
            var reconnected = new TaskCompletionSource<bool>();
            // A BlockingCollection lets the test wait for each payload with TryTake and a timeout.
            var payloads = new System.Collections.Concurrent.BlockingCollection<string>();
            client.ConnectionInterrupted += () => events.Add("interrupted");
            client.Reconnecting += () => events.Add("reconnecting");
            client.Reconnected += () => reconnected.TrySetResult(true);
            client.Received += m => { payloads.Add(m.Payload); return Task.CompletedTask; };

            var connecting = client.Connect(new Dictionary<string, string>(), CancellationToken.None);
            var socket = await node.AcceptStomp("/game/room-2");
            await connecting.WaitAsync(Timeout);
            await LoopbackNode.SendText(socket, "MESSAGE\nsubscription:0\nmessage-id:7\n\nfirst\0");
            Assert.True(payloads.TryTake(out var first, Timeout));
            Assert.Equal("first", first);

            // Closing the node's output side ends the session from the node's end; the client sees
            // a stopped transport and starts reconnecting.
            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            socket = await node.AcceptStomp("/game/room-2");
            await reconnected.Task.WaitAsync(Timeout);
            // Message 7 is sent again ahead of new message 8; only "second" may come through, so
            // it must be the next payload taken.
            await LoopbackNode.SendText(socket, "MESSAGE\nsubscription:0\nmessage-id:7\n\nfirst\0");
            await LoopbackNode.SendText(socket, "MESSAGE\nsubscription:0\nmessage-id:8\n\nsecond\0");
            Assert.True(payloads.TryTake(out var next, Timeout));

            Assert.Equal("second", next);
            Assert.Equal(new[] { "interrupted", "reconnecting" }, events);
            // The renewed sign-in posts the old socket_session s-1, unlike the first sign-in,
            // which had none.
            Assert.Contains("POST /node/auth?socket_session=s-1 player=", node.Requests);
            Assert.Contains("Reconnect TransportStopped", _observer.Events);
            Assert.True(client.IsConnected);
        }

        [Fact]
        public async Task SilentNodeLosesTheHeartbeatAndTheClientReconnects()
        {
            using var node = new LoopbackNode();
            // The 300 in these settings reappears in the CONNECT frame as heart-beat:0,300, the
            // interval the client asks the node to send heart-beats at.
            var settings = new NucleusClientSettings(TransportType.WebSocket, TransferMode.Text, null, null, false,
                DeliveryStrategyType.FireAndForgetWithoutConfirmation, false, 0, 0, 300, 20, 1f, 0, null);
            using var client = new NucleusClient(ConnectionFactory, settings,
                new AuthorizationService(() => new HttpClient(), _formatter), _observer, _observer);
            var lost = new TaskCompletionSource<bool>();
            var reconnected = new TaskCompletionSource<bool>();
            client.HeartbeatLost += () => lost.TrySetResult(true);
            client.Reconnected += () => reconnected.TrySetResult(true);

            var connecting = client.Connect(
                new DefaultConnectionEndpoint(node.BaseUrl + "/node", "tok", null, "/game/room-4", "/auth"), CancellationToken.None);
            // The node answers with heart-beat 100,0 but never sends one, so the client's receive
            // check runs out and HeartbeatLost must fire.
            var socket = await node.AcceptStomp("/game/room-4", "100,0");
            Assert.Contains("heart-beat:0,300\n", node.LastConnectFrame);
            await connecting.WaitAsync(Timeout);

            await lost.Task.WaitAsync(Timeout);
            // The reconnect opens a new socket, which the node must accept before Reconnected can
            // fire.
            await node.AcceptStomp("/game/room-4");
            await reconnected.Task.WaitAsync(Timeout);
            Assert.Contains("Reconnect HeartbeatLost", _observer.Events);
        }

        [Fact]
        public async Task GameClientMatchesByGameTypeConnectsToTheGameAndSends()
        {
            using var node = new LoopbackNode();
            // Fire-and-forget without confirmation, so the SEND below must carry no receipt
            // header.
            var settings = new IxtalorClientSettings(TransportType.WebSocket, TransferMode.Text, null, null, null, false, 0,
                null, Migration.MigrationMode.Primary, DeliveryStrategyType.FireAndForgetWithoutConfirmation, false, 0, 0, 0,
                100, 1f, 0, null);
            using var client = CreateGameClient(node, settings);

            // The awaited result is the gameId from the match reply, and that same id is the
            // destination the node expects.
            var connecting = client.Connect("bingo", new Dictionary<string, object> { { "accessToken", "player-token" } },
                CancellationToken.None, false);
            var socket = await node.AcceptStomp("bingo-00042");
            Assert.Equal("bingo-00042", await connecting.WaitAsync(Timeout));
            // The first recorded body is the match request; the game type and the accessToken
            // entry both appear as top-level JSON fields.
            var match = Newtonsoft.Json.Linq.JObject.Parse(node.Bodies.First());
            Assert.Equal("bingo", (string)match["gameType"]);
            Assert.Equal("player-token", (string)match["accessToken"]);

            await client.Send(new Message<string>("{\"daub\":3}"), CancellationToken.None);
            var send = await LoopbackNode.ReceiveText(socket);
            Assert.StartsWith("SEND\n", send);
            Assert.DoesNotContain("receipt:", send);
            Assert.EndsWith("\n\n{\"daub\":3}\0", send);
        }

        /// <summary>
        /// A lost network interrupts the connection and nothing is tried until it is back (checked
        /// every 50 ms); a new network under the connection moves it there after the switch delay.
        /// </summary>
        [Fact]
        public async Task GameClientWaitsOutALostNetworkAndMovesOntoASwitchedOne()
        {
            using var node = new LoopbackNode();
            var settings = new IxtalorClientSettings(TransportType.WebSocket, TransferMode.Text, null,
                Enumerable.Repeat(50, 600).ToArray(), null, false, 50, null, Migration.MigrationMode.Primary,
                DeliveryStrategyType.FireAndForgetWithoutConfirmation, false, 0, 0, 0, 100, 1f, 0, null);
            using var client = CreateGameClient(node, settings);
            // A semaphore rather than a TaskCompletionSource, because Reconnected fires twice in
            // this test.
            var reconnected = new SemaphoreSlim(0);
            client.Reconnected += () => reconnected.Release();
            var connecting = client.Connect("bingo", new Dictionary<string, object>(), CancellationToken.None, false);
            await node.AcceptStomp("bingo-00042");
            await connecting.WaitAsync(Timeout);

            // NetworkLost is reported synchronously, since the assertion follows with no wait.
            client.SetNetworkAvailable(false);
            Assert.Contains("Reconnect NetworkLost", _observer.Events);
            // No request may reach the node during the 300 ms the network is down.
            var requests = node.Requests.Count;
            await Task.Delay(300);
            Assert.Equal(requests, node.Requests.Count);
            client.SetNetworkAvailable(true);
            await node.AcceptStomp("bingo-00042");
            Assert.True(await reconnected.WaitAsync(Timeout));

            // Reporting an available network again while connected counts as a switch to a new
            // network; the connection moves, which is logged as Reconnect Migration and needs one
            // more accepted socket.
            client.SetNetworkAvailable(true);
            await node.AcceptStomp("bingo-00042");
            Assert.True(await reconnected.WaitAsync(Timeout));
            Assert.Contains("Reconnect Migration", _observer.Events);
            Assert.True(client.IsConnected);
        }

        /// <summary>
        /// A silent node's lost heart-beat is a ping timeout; when the reconnect's renewals keep
        /// failing past the retry delays, the failure is reported as max reconnects reached.
        /// </summary>
        [Fact]
        public async Task GameClientReportsALostHeartbeatAsPingTimeoutAndUsedUpRetriesAsMaxReconnects()
        {
            using var node = new LoopbackNode();
            var settings = new IxtalorClientSettings(TransportType.WebSocket, TransferMode.Text, null, null, new[] { 50, 50 },
                false, 0, null, Migration.MigrationMode.Primary, DeliveryStrategyType.FireAndForgetWithoutConfirmation, false, 0,
                0, 300, 20, 1f, 0, null);
            using var client = CreateGameClient(node, settings);
            var failed = new TaskCompletionSource<Exception>();
            client.ReconnectFailed += e => failed.TrySetResult(e);
            var connecting = client.Connect("bingo", new Dictionary<string, object>(), CancellationToken.None, false);
            await node.AcceptStomp("bingo-00042", "100,0");
            await connecting.WaitAsync(Timeout);
            // From here the sign-in reply is an empty JSON object, so every renewal during the
            // reconnect fails.
            node.AuthResponse = "{}";

            await failed.Task.WaitAsync(Timeout);
            Assert.Contains("Error PingTimeout", _observer.Events);
            Assert.Contains("ReconnectFailed MaxReconnectsReached", _observer.Events);
            // Three renewals carrying socket_session s-1 were posted before the client gave up.
            Assert.Equal(3, node.Requests.Count(r => r.StartsWith("POST /node/auth?socket_session=s-1")));
        }

        [Fact]
        public async Task MatchWithoutDestinationIsRejected()
        {
            // The match reply has no destination, so Connect throws MessagingMatchingException and
            // the client reports Match InvalidResponse.
            using var node = new LoopbackNode { MatchResponse = "{\"token\":\"tok\",\"address\":\"http://127.0.0.1:1\"}" };
            using var client = CreateMessagingClient(node);

            await Assert.ThrowsAsync<MessagingMatchingException>(() =>
                client.Connect(new Dictionary<string, string>(), CancellationToken.None));
            Assert.Contains("Match InvalidResponse", _observer.Events);
        }

        [Fact]
        public async Task RefusedSignInIsUnauthorizedAndOpensNoSocket()
        {
            // A 401 from sign-in surfaces as UnauthorizedAccessException, and no socket is ever
            // opened.
            using var node = new LoopbackNode { AuthStatus = 401 };
            node.MatchResponse = MatchFor(node, "/game/room-3");
            using var client = CreateMessagingClient(node);

            await Assert.ThrowsAsync<UnauthorizedAccessException>(() =>
                client.Connect(new Dictionary<string, string>(), CancellationToken.None));
            Assert.Empty(node.Sockets);
            Assert.False(client.IsConnected);
        }
    }
}
