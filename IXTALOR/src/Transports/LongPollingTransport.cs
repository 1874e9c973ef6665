/*
 * Runs a long-polling connection as two background loops that share one cancellation source.
 * ReceiveLoop repeats GET requests and writes each non-empty response into the channel, while
 * SendLoop reads queued jobs from the same channel and POSTs each payload. Whichever loop ends
 * first cancels the source, which ends the other. A continuation then disposes the HTTP client,
 * completes the channel writer with the failure, if any, and raises Stopped only if it was the one
 * that completed the writer. Stop cancels the source and waits for that continuation.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using IXTALOR.Log;

namespace IXTALOR.Transports
{
    /// <summary>
    /// HTTP long-polling transport for where WebSockets cannot pass: a GET to the transport URI
    /// waits for the node's next message (204 when there was none in time), and each outgoing
    /// message is a POST to the same URI. Either loop failing stops both, as in the WebSocket
    /// transport, and Stopped is raised once.
    /// </summary>
    public class LongPollingTransport : TransportBase
    {
        private static readonly Logger Log = LogManager.GetLogger("LongPollingTransport");

        private readonly ISessionStorage _sessionStorage;
        /// <summary>
        /// Both loops and Stop share this source; cancelling it is how either side ends the other.
        /// </summary>
        private readonly CancellationTokenSource _transportCts = new CancellationTokenSource();

        private HttpClient _client;
        private Uri _uri;
        private Channel<byte[], Job<byte[]>> _channel;
        private string _connectionId;
        /// <summary>
        /// Starts as a completed task, so Stop awaits nothing if InternalStart never ran.
        /// </summary>
        private Task _running = Task.CompletedTask;

        public LongPollingTransport(ISessionStorage sessionStorage)
        {
            _sessionStorage = sessionStorage;
        }

        public override TransportType TransportType => TransportType.HttpLongPolling;

        public override TransferMode Mode { get; protected set; } = TransferMode.Binary;

        protected override Task InternalStart(TransportRequest request, Channel<byte[], Job<byte[]>> channel,
            TransferMode requestedTransferMode, string connectionId, CancellationToken cancellationToken)
        {
            _channel = channel;
            _connectionId = connectionId;
            Mode = requestedTransferMode;

            var uri = request.GetUri();
            _uri = new UriBuilder(uri) {Scheme = uri.Scheme == "wss" || uri.Scheme == "https" ? "https" : "http"}.Uri;
            var handler = new HttpClientHandler {Proxy = request.Proxy, UseProxy = request.Proxy != null};
            // There is no client timeout because a poll stays open until the node answers; only
            // cancellation ends a pending request.
            _client = new HttpClient(handler) {Timeout = Timeout.InfiniteTimeSpan};
            Log.Info($"ConnectionId {_connectionId}: Polling {_uri.GetLeftPart(UriPartial.Path)}");

            var receiveTask = ReceiveLoop();
            var sendTask = SendLoop();
            // The loops are not awaited, and InternalStart returns at once; this continuation runs
            // however the loops end.
            _running = Task.WhenAll(receiveTask, sendTask).ContinueWith(t =>
            {
                _client.Dispose();
                // WhenAll wraps the failures, and only the first inner one is kept. It is wrapped
                // as a TransportException unless it already is one, and it stays null when both
                // loops ended without error.
                var ex = t.Exception?.InnerException;
                var transportException = ex == null || ex is TransportException
                    ? (TransportException)ex
                    : new TransportException("Communication failed", ex);
                Log.Info($"ConnectionId {_connectionId}: Transport stopped.");
                // TryComplete returns false if the writer is already complete, so Stopped is
                // raised at most once here. A null exception completes the writer normally.
                if (_channel.Writer.TryComplete(transportException))
                {
                    InvokeStopped(transportException);
                }
            });

            return Task.CompletedTask;
        }

        public override async Task Stop(bool graceful)
        {
            _transportCts.Cancel();
            await _running.ConfigureAwait(false);
        }

        protected override string GetName()
        {
            return "long-polling";
        }

        private async Task ReceiveLoop()
        {
            try
            {
                while (!_transportCts.IsCancellationRequested)
                {
                    using (var response = await _client.GetAsync(_uri, _transportCts.Token).ConfigureAwait(false))
                    {
                        // A 204 means no message came in time, so the loop polls again at once.
                        if (response.StatusCode == HttpStatusCode.NoContent)
                        {
                            continue;
                        }

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new TransportException($"ConnectionId {_connectionId}: Poll failed with status {(int)response.StatusCode}");
                        }

                        var payload = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        // Receiving is raised for every non-empty response, before its payload is
                        // handed on.
                        InvokeReceiving();
                        await _channel.Writer.WritePayloadAsync(payload, _transportCts.Token).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException) when (_transportCts.IsCancellationRequested)
            {
                Log.Info("ConnectionId " + _connectionId + ": Receive loop cancelled");
            }
            catch (HttpRequestException ex)
            {
                // Network errors become a TransportException, while a TransportException thrown
                // above passes out unchanged. In every case the finally block cancels the send
                // loop.
                throw new TransportException("ConnectionId " + _connectionId + ": Receive failed", ex);
            }
            finally
            {
                _transportCts.Cancel();
            }
        }

        private async Task SendLoop()
        {
            // Mode was set before the loops started, so one content type serves every POST.
            var mediaType = Mode == TransferMode.Binary ? "application/octet-stream" : "text/plain";
            try
            {
                // WaitToReadAsync returns false once the channel is completed, which ends the loop
                // without error.
                while (await _channel.Reader.WaitToReadAsync().WithCancellation(_transportCts.Token).ConfigureAwait(false))
                {
                    while (_channel.Reader.TryRead(out var job))
                    {
                        try
                        {
                            var content = new ByteArrayContent(job.Payload);
                            content.Headers.ContentType = new MediaTypeHeaderValue(mediaType);
                            using (var response = await _client.PostAsync(_uri, content, _transportCts.Token).ConfigureAwait(false))
                            {
                                if (!response.IsSuccessStatusCode)
                                {
                                    throw new TransportException($"ConnectionId {_connectionId}: Send failed with status {(int)response.StatusCode}");
                                }
                            }

                            // A job is completed only after a success status; otherwise the
                            // handlers below fail or cancel it, so each job read gets exactly one
                            // outcome.
                            job.TryComplete();
                        }
                        catch (OperationCanceledException)
                        {
                            // Rethrown so that the outer filter treats it as a normal stop when
                            // the source was cancelled.
                            job.TryCancel();
                            throw;
                        }
                        catch (Exception ex)
                        {
                            var exception = ex as TransportException ?? new TransportException("Send failed", ex);
                            job.TryFail(exception);
                            // The failure ends the send loop, and the finally block then cancels
                            // the receive GET in progress.
                            throw exception;
                        }
                    }
                }
            }
            catch (OperationCanceledException) when (_transportCts.IsCancellationRequested)
            {
                Log.Info("ConnectionId " + _connectionId + ": Send loop cancelled");
            }
            finally
            {
                _transportCts.Cancel();
            }
        }
    }
}
