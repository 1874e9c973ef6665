using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;

namespace IXTALOR.Transports
{
    /// <summary>
    /// Collects the frames of a message in pooled buffers and hands out the whole message. The
    /// sockets of this library inflate on their own and report frames uncompressed, so the message
    /// is handed out as received.
    /// </summary>
    internal sealed class SelectiveDeflateMessageAccumulator : IMessageAccumulator
    {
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
            return bytes;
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
