/*
 * Holds the text and the row and column parity for one grid cell, where a missing benefit shows a
 * dash, or nothing in an extra column.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.External.TiersTablePopup.Tables
{
    internal class ChefMainItemViewModel
    {
        public readonly bool IsColumnEven;
        public readonly bool IsRowEven;
        public readonly string Description;

        public ChefMainItemViewModel(int columnIndex, int rowIndex, ChefTierBenefitModel model = null, bool belongsToExtraColumn = false)
        {
            IsColumnEven = columnIndex % 2 == 0;
            IsRowEven = rowIndex % 2 == 0;
            Description = model?.Description ?? (belongsToExtraColumn ? string.Empty : "-");
        }
    }
}
