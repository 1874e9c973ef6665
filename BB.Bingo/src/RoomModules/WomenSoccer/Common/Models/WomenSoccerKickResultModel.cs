// ReSharper disable UnassignedField.Global

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    /// <summary>
    /// Immutable result of one kick: kicks remaining, new aim speed, the target hit and its points,
    /// whether the kick scored, and the tiers it changed.
    /// </summary>
    internal class WomenSoccerKickResultModel
    {
        public readonly int KicksLeft;

        public readonly int AimSpeedCyclesPerMinute;

        public readonly int TargetNumber;

        public readonly int TargetPoints;

        public readonly bool Scored;

        public readonly WomenSoccerAffectedTierModel[] AffectedTiers;

        /// <summary>
        /// The parameter order differs from the field order: targetPoints comes last, after
        /// affectedTiers, so callers must pass it in that position.
        /// </summary>
        public WomenSoccerKickResultModel(
            int kicksLeft,
            int aimSpeedCyclesPerMinute,
            int targetNumber,
            bool scored,
            WomenSoccerAffectedTierModel[] affectedTiers,
            int targetPoints)
        {
            TargetNumber = targetNumber;
            Scored = scored;
            AffectedTiers = affectedTiers;
            TargetPoints = targetPoints;
            KicksLeft = kicksLeft;
            AimSpeedCyclesPerMinute = aimSpeedCyclesPerMinute;
        }
    }
}
