/*
 * Reads only the type field, which picks the message's handlers.
 */
namespace BB.IxtalorMessaging
{
    public class MessageTypeDto
    {
        public string type;
    }
}
