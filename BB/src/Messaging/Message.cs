/*
 * Carries a message type string and a decoded payload; OnReceivedAsync builds one per handler
 * through this two-argument constructor.
 */
namespace BB.Messaging
{
    public class Message<TPayload>
    {
        public readonly string MessageType;
        public readonly TPayload Payload;
        
        public Message(string messageType, TPayload payload)
        {
            MessageType = messageType;
            Payload = payload;
        }
    }
}
