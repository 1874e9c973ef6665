using System;

namespace IXTALOR {
    /// <summary>
    /// Base of the errors raised by the communication library.
    /// </summary>
    public class CommunicationException : Exception {
        public CommunicationException(string message) : base(message) { }
        public CommunicationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Raised by IDtoFormatter implementations when text and DTO cannot be converted.
    /// </summary>
    public class DtoFormatterException : CommunicationException {
        public DtoFormatterException(string message) : base(message) { }
        public DtoFormatterException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Raised by IMessageCoder implementations when a message cannot be encoded or decoded.
    /// </summary>
    public class MessageCoderException : CommunicationException {
        public MessageCoderException(string message) : base(message) { }
        public MessageCoderException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Raised by a reconnect strategy that has used up its reconnects; the inner exception is the
    /// last attempt's failure.
    /// </summary>
    public class MaxReconnectsReachedException : CommunicationException {
        public MaxReconnectsReachedException(Exception innerException) : base("Max reconnects reached", innerException) { }
    }
}
