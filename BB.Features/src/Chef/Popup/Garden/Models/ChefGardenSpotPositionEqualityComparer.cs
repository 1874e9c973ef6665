/*
 * Compares spots by Position alone, ignoring Id and type, so an empty spot and a planted spot at
 * the same position count as equal. The hash is the position itself, and null equals only null.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal sealed class ChefGardenSpotPositionEqualityComparer : IEqualityComparer<ChefGardenSpot>
    {
        public bool Equals(ChefGardenSpot x, ChefGardenSpot y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            return x.Position == y.Position;
        }

        public int GetHashCode(ChefGardenSpot obj)
        {
            return obj.Position;
        }
    }
}
