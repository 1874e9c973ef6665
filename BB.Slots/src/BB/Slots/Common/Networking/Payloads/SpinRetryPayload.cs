/*
 * Carries the reason string for a spin retry.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class SpinRetryPayload
    {
        public string reason;
    }
}
