/*
 * Carries the spin result response body as a string.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class SpinResultPayload
    {
        public string response_body;
    }
}
