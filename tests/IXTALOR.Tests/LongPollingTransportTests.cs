/*
 * Runs the long-polling transport against a loopback node. A polled message must reach the
 * application side of a channel pair, and a job written by the application must be posted to the
 * node and complete. A graceful stop must then report no error.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Transports;
using Xunit;

namespace IXTALOR.Tests
{
    public class LongPollingTransportTests
    {
        [Fact]
        public async Task PollsTheNodesMessagesAndPostsOutgoingOnes()
        {
            using var node = new LoopbackNode();
            var posted = new BlockingCollection<string>();
            node.Polled = () => "hello";
            node.Posted = body => posted.Add(body);
            var transport = new LongPollingTransport(new SessionStorage());
            var stopped = new TaskCompletionSource<TransportException>();
            transport.Stopped += e => stopped.TrySetResult(e);
            // CreatePair gives the transport one end and the test the other, named application.
            // The test reads received messages from that end and writes outgoing jobs to it.
            var transportSide = ChannelConnection<byte[], Job<byte[]>>.CreatePair(out var application);

            await transport.Start(new TransportRequest(new Uri($"ws://127.0.0.1:{node.Port}/node/poll"), null, null),
                transportSide, TransferMode.Text, "c-1", CancellationToken.None);
            var received = await application.Input.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10));
            var job = new Job<byte[]>(Encoding.UTF8.GetBytes("out"));
            await application.Output.WriteAsync(job);
            // Every wait is capped at ten seconds, so a stalled transport fails the test instead
            // of hanging it.
            await job.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(posted.TryTake(out var body, TimeSpan.FromSeconds(10)));

            Assert.Equal("hello", Encoding.UTF8.GetString(received));
            Assert.Equal("out", body);
            await transport.Stop(true);
            Assert.Null(await stopped.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
    }
}
