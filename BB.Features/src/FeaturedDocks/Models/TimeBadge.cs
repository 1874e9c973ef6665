/*
 * A badge that adds a timestamp and extends both the base hash and the base equality with it.
 */
using System;

namespace BB.Features.FeaturedDocks.Models {
    public class TimeBadge : Badge
    {
        public readonly DateTime Time;

        public TimeBadge(CardInfo.BadgeType type, DateTime time) : base(type)
        {
            Time = time;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ Time.GetHashCode();
        }

        protected override bool EqualsInternal(object obj)
        {
            // DateTime.Equals compares ticks only, so two times with the same ticks but a
            // different Kind count as equal.
            return base.EqualsInternal(obj)
                && obj is TimeBadge badge && DateTime.Equals(Time, badge.Time);
        }
    }
}
