/*
 * Messaging-service request whose parameters travel as a single string; the @ lets the keyword
 * params serve as the field name.
 */
using BB.Messaging;

namespace BB.Slots.Common.Networking.Models
{
    public class SlotProcessEventRequest : MessagingServiceRequest
    {
        public string @params;
    }
}
