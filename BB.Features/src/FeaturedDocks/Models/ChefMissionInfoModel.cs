/*
 * A value model that pairs a dock item's chef mission with a progression flag. Two instances are
 * equal, and hash alike, when they hold equal missions and the same flag.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// The chef mission shown on the dock item, and whether its progress is to be animated.
    /// </summary>
    public class ChefMissionInfoModel : IEquatable<ChefMissionInfoModel>
    {
        public readonly ChefMissionModel Mission;
        /// <summary>
        /// A mutable field that starts as true and takes part in Equals and GetHashCode. Changing
        /// it while the instance sits in a set or is a dictionary key changes its hash.
        /// </summary>
        public bool ShowMissionProgression = true;

        public ChefMissionInfoModel(ChefMissionModel mission)
        {
            Mission = mission;
        }

        public bool Equals(ChefMissionInfoModel other)
        {
            return other is not null && Equals(Mission, other.Mission) && ShowMissionProgression == other.ShowMissionProgression;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ChefMissionInfoModel);
        }

        public override int GetHashCode()
        {
            // A null Mission hashes as 0, so two instances without a mission differ only by the
            // flag. The multiply binds tighter than the XOR, so the flag's hash is XORed onto the
            // scaled mission hash.
            return (Mission != null ? Mission.GetHashCode() : 0) * 397 ^ ShowMissionProgression.GetHashCode();
        }
    }
}
