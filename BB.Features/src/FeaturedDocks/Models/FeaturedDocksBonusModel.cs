using System;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// The hourly chest of a dock item: whether it can be collected now, when it becomes available
    /// (Time.UndefinedTime for no timer) and its tier.
    /// </summary>
    public class FeaturedDocksBonusModel : IEquatable<FeaturedDocksBonusModel>
    {
        public bool Available;
        public readonly DateTime TimerEndTime;
        public readonly int TierId;

        public FeaturedDocksBonusModel(bool available, DateTime timerEndTime, int tierId)
        {
            Available = available;
            TimerEndTime = timerEndTime;
            TierId = tierId;
        }

        public bool Equals(FeaturedDocksBonusModel other)
        {
            return other is not null && Available == other.Available && TimerEndTime == other.TimerEndTime
                && TierId == other.TierId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FeaturedDocksBonusModel);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Available.GetHashCode() * 397) ^ TimerEndTime.GetHashCode()) * 397 ^ TierId;
            }
        }
    }
}
