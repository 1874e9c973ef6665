using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace IXTALOR.Transports
{
    /// <summary>
    /// Collects the frames of a message in pooled buffers and hands out the whole message,
    /// inflating it when it arrived compressed (raw deflate, RFC 7692). The sockets of this library
    /// inflate on their own and report frames uncompressed; a compressed frame from another socket
    /// is inflated here on its own, so it must not use the context of earlier messages.
    /// </summary>
    internal sealed class SelectiveDeflateMessageAccumulator : IMessageAccumulator
    {
        private static readonly byte[] DeflateTail = {0x00, 0x00, 0xFF, 0xFF};

        private readonly int _bufferSize;
        private readonly List<byte[]> _rented = new List<byte[]>();
        private readonly MemoryStream _message = new MemoryStream();

        public SelectiveDeflateMessageAccumulator(int bufferSize, bool contextTakeover)
        {
            _bufferSize = bufferSize;
        }

        public ArraySegment<byte> RentBuffer()
        {
            var buffer = ArrayPool<byte>.Shared.Rent(_bufferSize);
            _rented.Add(buffer);
            return new ArraySegment<byte>(buffer, 0, _bufferSize);
        }

        public void Accumulate(ArraySegment<byte> buffer, int receivedCount)
        {
            Accumulate(buffer, receivedCount, false);
        }

        public void Accumulate(ArraySegment<byte> buffer, int receivedCount, bool isCompressed)
        {
            _message.Write(buffer.Array, buffer.Offset, receivedCount);
            ReturnBuffers();
        }

        public byte[] GetNextMessage()
        {
            return GetNextMessage(false);
        }

        public byte[] GetNextMessage(bool isCompressed)
        {
            var bytes = _message.ToArray();
            _message.SetLength(0);
            return isCompressed ? Inflate(bytes) : bytes;
        }

        private static byte[] Inflate(byte[] compressed)
        {
            var input = new MemoryStream();
            input.Write(compressed, 0, compressed.Length);
            input.Write(DeflateTail, 0, DeflateTail.Length);
            input.Position = 0;

            var output = new MemoryStream();
            using (var inflater = new DeflateStream(input, CompressionMode.Decompress))
            {
                inflater.CopyTo(output);
            }

            return output.ToArray();
        }

        private void ReturnBuffers()
        {
            foreach (var buffer in _rented)
            {
                ArrayPool<byte>.Shared.Return(buffer);
            }

            _rented.Clear();
        }

        public void Dispose()
        {
            ReturnBuffers();
            _message.Dispose();
        }
    }
}
