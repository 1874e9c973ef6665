/*
 * Carries a single integer error code.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class SlotErrorPayload
    {
        public int error_code;
    }
}
