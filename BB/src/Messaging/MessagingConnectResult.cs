/*
 * Reports a connect outcome, with one factory per case. A success carries room and game ids, while
 * failure, cancellation and external handling carry an exception. Apart from NeedsHandling, the
 * status properties are derived from the exception alone.
 */
using System;

namespace BB.Messaging
{
    public class MessagingConnectResult
    {
        protected MessagingConnectResult(Exception exception, bool needsHandling)
        {
            Exception = exception;
            NeedsHandling = needsHandling;
            // RoomId stays -1 unless Successful sets it.
            RoomId = -1;
            GameId = null;
            
        }

        public bool IsSuccessful => Exception == null;
        /// <summary>
        /// Failed means an exception that is not an OperationCanceledException, so a
        /// HandleExternally result also counts as failed.
        /// </summary>
        public bool IsFailed => !IsSuccessful && !IsCanceled;
        public bool IsCanceled => Exception is OperationCanceledException;
        public bool NeedsHandling { get; }
        public int RoomId { get; private set; }
        public string GameId { get; private set; }
        
        public Exception Exception { get; }
        
        public override string ToString()
        {
            if (IsSuccessful) return "Successful";
            if (IsCanceled) return "Canceled";
            if (NeedsHandling) return "Needs external handling: " + Exception;
            return "Failed: " + Exception;
        }

        public static MessagingConnectResult Successful(int roomId, string gameId = null) 
            => new MessagingConnectResult(null, false){ RoomId = roomId, GameId = gameId };

        public static MessagingConnectResult Failed(Exception e) => new MessagingConnectResult(e, false);
        public static MessagingConnectResult Canceled() => Canceled(new OperationCanceledException());
        public static MessagingConnectResult Canceled(OperationCanceledException e) => new MessagingConnectResult(e, false);
        public static MessagingConnectResult HandleExternally(Exception error) 
            => new MessagingConnectResult(error, true);
    }
}
