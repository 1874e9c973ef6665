/*
 * Email update result with a settable timestamp from INeedTimestamp and a retry delay in seconds.
 */
using System;

namespace BB.Features.Communication.User.Model
{
    public class UpdateEmailResponse : INeedTimestamp
    {
        public bool success;
        public DateTime Timestamp { get; set; }
        public int retryAfterSeconds;
    }
}
