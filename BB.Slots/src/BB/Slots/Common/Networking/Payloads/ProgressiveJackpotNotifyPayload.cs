/*
 * Notify message wrapper whose body is kept as one string.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class ProgressiveJackpotNotifyPayload
    {
        public string body;
    }
}
