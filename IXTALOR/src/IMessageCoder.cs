/*
 * Encodes messages into a payload type and decodes payloads into a requested type.
 */
using System;

namespace IXTALOR {
    public interface IMessageCoder<TPayload> {
        TPayload Encode(object message);
        object Decode(TPayload payload, Type type);
    }
}
