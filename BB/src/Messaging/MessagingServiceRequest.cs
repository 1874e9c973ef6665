/*
 * Empty base type for requests that SendAsync encodes with the message coder.
 */
namespace BB.Messaging
{
    public class MessagingServiceRequest
    {
    
    }
}
