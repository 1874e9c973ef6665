using System.Threading.Channels;

namespace IXTALOR {
    /// <summary>
    /// The application side of a transport: Input yields what the transport received, Output takes
    /// what it must send. CreatePair also returns the transport side of the same two queues.
    /// </summary>
    public sealed class ChannelConnection<TIn, TOut> {
        public ChannelConnection(ChannelReader<TIn> input, ChannelWriter<TOut> output) {
            Input = input;
            Output = output;
        }

        public ChannelReader<TIn> Input { get; }
        public ChannelWriter<TOut> Output { get; }

        /// <summary>
        /// The returned channel writes into Input and reads from Output.
        /// </summary>
        public static Channel<TIn, TOut> CreatePair(out ChannelConnection<TIn, TOut> application) {
            var incoming = Channel.CreateUnbounded<TIn>();
            var outgoing = Channel.CreateUnbounded<TOut>();
            application = new ChannelConnection<TIn, TOut>(incoming.Reader, outgoing.Writer);
            return new TransportSide(incoming.Writer, outgoing.Reader);
        }

        private sealed class TransportSide : Channel<TIn, TOut> {
            public TransportSide(ChannelWriter<TIn> writer, ChannelReader<TOut> reader) {
                Writer = writer;
                Reader = reader;
            }
        }
    }
}
