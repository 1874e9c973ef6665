/*
 * Takes received byte buffers with their counts and returns messages as byte arrays; disposable.
 */
using System;

namespace IXTALOR.Transports {
    interface IMessageAccumulator : IDisposable {
        void Accumulate(ArraySegment<byte> buffer, int receivedCount);
        byte[] GetNextMessage();
    }
}
