using System;

namespace IXTALOR.Transports
{
    /// <summary>
    /// Sends every message uncompressed.
    /// </summary>
    internal sealed class NoOpMessageEncoder : IMessageEncoder
    {
        public bool Encode(byte[] bytes, out byte[] result)
        {
            result = bytes;
            return false;
        }
    }

    /// <summary>
    /// Picks the messages that go out with permessage-deflate: those the policy accepts, or all
    /// without a policy. The payload is left as is; the socket deflates the messages flagged
    /// compressed.
    /// </summary>
    internal sealed class DeflateMessageEncoder : IMessageEncoder
    {
        private readonly Func<byte[], bool> _policy;

        public DeflateMessageEncoder(Func<byte[], bool> policy)
        {
            _policy = policy;
        }

        public bool Encode(byte[] bytes, out byte[] result)
        {
            result = bytes;
            return _policy == null || _policy(bytes);
        }
    }
}
