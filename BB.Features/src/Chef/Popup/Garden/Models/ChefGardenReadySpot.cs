/*
 * Spot whose crop is ready to collect, keeping only its seed. Two ready spots are equal when the
 * base Id and position match and the seeds are equal. ChefGardenField builds it from a planted
 * spot.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenReadySpot : ChefGardenSpot
    {
        public readonly ChefGardenSeed Seed;

        public ChefGardenReadySpot(int id, int position, ChefGardenSeed seed) : base(id, position)
        {
            Seed = seed;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is ChefGardenReadySpot other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Same 397-multiply-and-XOR scheme as the other spot types, using the seed's hash.
                return (base.GetHashCode() * 397) ^ Seed.GetHashCode();
            }
        }

        protected bool Equals(ChefGardenReadySpot other)
        {
            return base.Equals(other) && Seed.Equals(other.Seed);
        }
    }
}
