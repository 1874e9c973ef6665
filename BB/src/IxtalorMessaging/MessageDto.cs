/*
 * Envelope whose payload field carries the message body as TPayload.
 */
namespace BB.IxtalorMessaging
{
    public class MessageDto<TPayload>
    {
        public TPayload payload;
    }
}
