/*
 * Abstract base for every spot type, adding Position to the entity Id. Two spots are equal when
 * the base equality holds and their positions match. Equals(object) here accepts any
 * ChefGardenSpot subclass, while each shown subclass requires its own type.
 */
using BB.Features.Chef.Common.Models;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal abstract class ChefGardenSpot : ChefEntityBase<int>
    {
        public readonly int Position;

        protected ChefGardenSpot(int id, int position) : base(id)
        {
            Position = position;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is ChefGardenSpot other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the position into the base hash with a 397 multiplier; unchecked allows
                // wraparound.
                return (base.GetHashCode() * 397) ^ Position;
            }
        }

        protected bool Equals(ChefGardenSpot other)
        {
            return base.Equals(other) && Position == other.Position;
        }
    }
}
