/*
 * Carries the slot data response body as raw bytes.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class SlotDataPayload
    {
        public byte[] response_body;
    }
}
