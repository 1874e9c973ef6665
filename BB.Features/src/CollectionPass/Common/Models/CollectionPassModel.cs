/*
 * Describes one pass by its id, its duration and its end time.
 */
using System;

namespace BB.Features.CollectionPass.Common.Models
{
    public class CollectionPassModel
    {
        public readonly string Id;
        public readonly TimeSpan Duration;
        public readonly DateTime EndTime;

        public CollectionPassModel(string id, TimeSpan timeLeft, DateTime endTime)
        {
            Id = id;
            Duration = timeLeft;
            EndTime = endTime;
        }

        /// <summary>
        /// Compared against Time.Now on every read, so the value changes over time; at the exact
        /// end time it is already false.
        /// </summary>
        public bool IsActive => EndTime > Time.Now;
    }
}
