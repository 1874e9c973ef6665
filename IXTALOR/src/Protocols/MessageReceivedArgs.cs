namespace IXTALOR.Protocols {
    /// <summary>
    /// A received message; a waiter that claims it sets Handled.
    /// </summary>
    public class MessageReceivedArgs<TMessage> {
        public MessageReceivedArgs(TMessage message) {
            Message = message;
        }

        public TMessage Message { get; }
        public bool Handled { get; set; }
    }
}
