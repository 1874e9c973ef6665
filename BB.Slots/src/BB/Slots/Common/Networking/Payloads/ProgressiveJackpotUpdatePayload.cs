/*
 * Update message wrapper whose body is kept as one string.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class ProgressiveJackpotUpdatePayload
    {
        public string body;
    }
}
