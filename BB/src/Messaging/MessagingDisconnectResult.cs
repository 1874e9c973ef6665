/*
 * Reports a disconnect outcome. Success needs both no exception and no cannot-disconnect flag, and
 * cancellation is recognised by the exception type.
 */
using System;

namespace BB.Messaging
{
    public class MessagingDisconnectResult
    {
        private MessagingDisconnectResult(Exception exception, bool cantDisconnect)
        {
            Exception = exception;
            CantDisconnet = cantDisconnect;
        }
        
        public Exception Exception { get; }
        
        /// <summary>
        /// A CantDisconnect result carries no exception yet is not successful, so ToString reaches
        /// its "Cant disconnect" branch.
        /// </summary>
        public bool IsSuccessful => Exception == null && !CantDisconnet;
        public bool IsCanceled => Exception is OperationCanceledException;
        public bool CantDisconnet { get; }
        
        public override string ToString()
        {
            if (IsSuccessful) return "Successful";
            if (IsCanceled) return "Canceled";
            if (CantDisconnet) return "Cant disconnect";
            return "Failed: " + Exception;
        }

        public static MessagingDisconnectResult Successful() => new MessagingDisconnectResult(null, false);
        public static MessagingDisconnectResult Failed(Exception e) => new MessagingDisconnectResult(e, false);
        public static MessagingDisconnectResult Canceled(OperationCanceledException e) => new MessagingDisconnectResult(e, false);
        public static MessagingDisconnectResult Canceled() => new MessagingDisconnectResult(new OperationCanceledException(), false);
        public static MessagingDisconnectResult CantDisconnect() => new MessagingDisconnectResult(null, true);
    }
}
