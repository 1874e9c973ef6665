/*
 * Value object for an aim outcome, holding goal gate points and a target number. Two instances
 * with equal fields compare equal and produce the same hash.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerAimingResultModel
    {
        // ReSharper disable once UnassignedField.Global
        public readonly int GoalGatesPoints;

        // ReSharper disable once UnassignedField.Global
        public readonly int TargetNumber;

        public WomenSoccerAimingResultModel(int goalGatesPoints, int targetNumber)
        {
            GoalGatesPoints = goalGatesPoints;
            TargetNumber = targetNumber;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact-type check means a subclass instance never equals a base instance, even
            // when their fields match.
            return obj.GetType() == GetType() && Equals((WomenSoccerAimingResultModel)obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this computes (GoalGatesPoints * 397) ^
            // TargetNumber; for example, 2 and 5 give 794 ^ 5 = 799.
            return GoalGatesPoints * 397 ^ TargetNumber;
        }

        /// <summary>
        /// Assumes other is non-null; the object overload checks for null before calling it.
        /// </summary>
        protected bool Equals(WomenSoccerAimingResultModel other)
        {
            return GoalGatesPoints == other.GoalGatesPoints && TargetNumber == other.TargetNumber;
        }
    }
}
