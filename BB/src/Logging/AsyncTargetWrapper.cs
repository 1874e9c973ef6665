/*
 * Write queues each string into an unbounded single-reader channel, and a background loop drains
 * the channel into the base target. Flush swaps in a new channel and loop, then completes the old
 * channel and blocks until the old loop ends. If the base target throws, the loop stops and
 * cancellation is set, after which Write drops every entry. GetLastLogs passes straight through to
 * the given storage.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using XLog;

namespace BB.Logging
{
    public class AsyncTargetWrapper : Target, ILogStorage
    {
        private readonly Target _baseTarget;
        private readonly ILogStorage _baseLogStorage;

        private readonly object _flushSyncObject = new object();
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private ChannelWriter<string> _channelWriter;
        private Task _writeLoopTask;

        public AsyncTargetWrapper(Target baseTarget, ILogStorage baseLogStorage) : base(null)
        {
            _baseTarget = baseTarget;
            _baseLogStorage = baseLogStorage;

            var channel = CreateChannel();
            _writeLoopTask = CreateWriteLoopAsync(channel.Reader);
            _channelWriter = channel.Writer;
        }

        public override void Write(string content)
        {
            if (_cancellationTokenSource.Token.IsCancellationRequested) {
                return;
            }

            // TryWrite on an unbounded channel fails only once its writer is completed, which
            // happens after Flush has swapped channels. Re-reading the field picks up the
            // replacement writer.
            var writer = _channelWriter;
            while (!writer.TryWrite(content)) {
                writer = Volatile.Read(ref _channelWriter);
            }
        }

        public byte[][] GetLastLogs(int count)
        {
            return _baseLogStorage.GetLastLogs(count);
        }

        public override void Flush()
        {
            var channel = CreateChannel();
            var writeLoopTask = CreateWriteLoopAsync(channel.Reader);
            var channelWriter = channel.Writer;

            ChannelWriter<string> oldChannelWriter;
            Task oldWriteLoopTask;
            // The new loop is started before it is published, so a writer is never visible without
            // a reader. The lock keeps two concurrent Flush calls from swapping against each
            // other.
            lock (_flushSyncObject) {
                oldChannelWriter = _channelWriter;
                _channelWriter = channelWriter;
                oldWriteLoopTask = _writeLoopTask;
                _writeLoopTask = writeLoopTask;
            }

            // Completing the old writer only after the swap means a Write that fails on the old
            // writer finds the new one.
            oldChannelWriter.Complete();
            oldWriteLoopTask.Wait();
        }

        private static Channel<string> CreateChannel()
        {
            return Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });
        }

        private Task CreateWriteLoopAsync(ChannelReader<string> channelReader)
        {
            return Task.Run(() => RunWriteLoopAsync(channelReader));
        }

        private async Task RunWriteLoopAsync(ChannelReader<string> channelReader)
        {
            try {
                while (await channelReader.WaitToReadAsync()) {
                    while (channelReader.TryRead(out var content)) {
                        _baseTarget.Write(content);
                    }
                }
            }
            catch {
                _cancellationTokenSource.Cancel();
            }
        }
    }
}
