/*
 * View data for one tier cell. A tierId of -1, the default, marks a coming-soon cell, and IsEven
 * alternates by index, so index 3 gives false.
 */
namespace BB.Features.Chef.External.TiersTablePopup.Tables
{
    internal class ChefTierViewModel
    {
        public readonly bool IsEven;
        public readonly int TierId;
        public readonly bool IsHighlighted;
        public readonly bool IsComingSoon;

        public ChefTierViewModel(int itemIndex, int tierId = -1, bool isHighlighted = false)
        {
            IsEven = itemIndex % 2 == 0;
            TierId = tierId;
            IsHighlighted = isHighlighted;
            IsComingSoon = tierId == -1;
        }
    }
}
