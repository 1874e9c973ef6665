namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// Badge carrying the number of the current mission; equality adds it to the base comparison.
    /// </summary>
    public class CurrentMissionBadge : Badge
    {
        public readonly int CurrentMission;

        public CurrentMissionBadge(CardInfo.BadgeType type, int currentMission)
            : base(type)
        {
            CurrentMission = currentMission;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ CurrentMission;
        }

        protected override bool EqualsInternal(object obj)
        {
            return base.EqualsInternal(obj)
                && obj is CurrentMissionBadge badge && CurrentMission == badge.CurrentMission;
        }
    }
}
