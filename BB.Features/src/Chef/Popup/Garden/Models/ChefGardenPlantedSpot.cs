/*
 * Planted spot holding a seed, a growth state and a water amount. Equality requires base equality
 * plus an equal seed, state and water amount, and the hash combines the same four parts. A spot
 * with a different water amount therefore differs from its earlier version.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenPlantedSpot : ChefGardenSpot
    {
        public readonly ChefGardenSeed Seed;
        public readonly ChefGardenSpotState State;
        public readonly int WaterAmount;

        public ChefGardenPlantedSpot(int id, ChefGardenSpotState state, int position, ChefGardenSeed seed, int waterAmount) : base(id, position)
        {
            State = state;
            Seed = seed;
            WaterAmount = waterAmount;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is ChefGardenPlantedSpot other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ Seed.GetHashCode();
                // The enum is cast to int so it can be mixed into the hash.
                hashCode = (hashCode * 397) ^ (int)State;
                hashCode = (hashCode * 397) ^ WaterAmount;
                return hashCode;
            }
        }

        protected bool Equals(ChefGardenPlantedSpot other)
        {
            return base.Equals(other) && Seed.Equals(other.Seed) && State == other.State && WaterAmount == other.WaterAmount;
        }
    }
}
