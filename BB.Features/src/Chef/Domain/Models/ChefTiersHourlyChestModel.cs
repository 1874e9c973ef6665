/*
 * Hourly chest state for the user's tier: a lock flag, the tier that unlocks the chest, and when
 * it can next be collected.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
    public class ChefTiersHourlyChestModel
    {
        public readonly bool Locked;
        public readonly int UnlockedAfterTierId;
        public readonly DateTime NextCollectTime;

        public ChefTiersHourlyChestModel(bool locked, int unlockedAfterTierId, DateTime nextCollectTime)
        {
            Locked = locked;
            UnlockedAfterTierId = unlockedAfterTierId;
            NextCollectTime = nextCollectTime;
        }

        /// <summary>
        /// Available only when the chest is unlocked and its collect time has been reached; a
        /// collect time equal to Time.Now already counts as available.
        /// </summary>
        public bool Available => !Locked && NextCollectTime <= Time.Now;
    }
}
