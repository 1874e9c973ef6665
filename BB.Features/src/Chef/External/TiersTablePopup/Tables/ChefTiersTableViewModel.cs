/*
 * Table model for chef tiers that passes construction to SimpleTableModel with either a fill type
 * or a custom linear index function.
 */
using BB.Features.Infra;
using Monosyne.MVC;

namespace BB.Features.Chef.External.TiersTablePopup.Tables
{
    /// <summary>
    /// OrderRole negates the base value, which reverses relative order: base roles 0, 1 and 2
    /// become 0, -1 and -2.
    /// </summary>
    internal class ChefTiersTableViewModel : SimpleTableModel<ChefTierViewModel>
    {
        public ChefTiersTableViewModel(int rowsCount, int columnsCount, ChefTierViewModel[] items, TableFillType fillType)
            : base(rowsCount, columnsCount, items, fillType)
        {
        }

        public ChefTiersTableViewModel(int rowsCount, int columnsCount, ChefTierViewModel[] items, System.Func<Index, AbstractTableModel, int> linearIndexFunc)
            : base(rowsCount, columnsCount, items, linearIndexFunc)
        {
        }

        // Reversed order
        public override int OrderRole(Index index) => -base.OrderRole(index);
    }
}
