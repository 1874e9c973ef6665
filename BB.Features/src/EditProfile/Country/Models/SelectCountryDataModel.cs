/*
 * Exposes country items as a table with a fixed number of rows, filled column by column. The
 * column count is rounded up so that a partial last column still appears, and cells past the end
 * of the items return null.
 */
using System;
using System.Collections.Generic;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.EditProfile.Country.Models
{
    internal class SelectCountryDataModel : AbstractTableModel
    {
	    private readonly SelectCountryViewModel[] _items;

		public SelectCountryDataModel(int rowsCount, SelectCountryViewModel[] items)
	    {
		    // Integer division plus one column for any remainder: 10 items in 3 rows give 3 full
		    // columns and one partial, 4 in total; rowsCount must be non-zero.
		    var columnCount = items.Length/rowsCount;
		    if (items.Length % rowsCount > 0)
		    {
			    columnCount++;
		    }

		    _items = items;
		    RowsCount = rowsCount;
		    ColumnsCount = columnCount;
	    }

	    public override int RowsCount { get; }
		public override int ColumnsCount { get; }

	    public IReadOnlyList<SelectCountryViewModel> Items => _items;

		public override object Data(Index index)
	    {
		    // The layout is column-major: with 3 rows, cell (column 3, row 1) maps to 3*3+1=10,
		    // which for 10 items is past the end and yields null.
		    var linearIndex = index.Column * RowsCount + index.Row;

		    if (linearIndex >= _items.Length)
			    return null;

		    return _items[linearIndex];
	    }
    }

}
