/*
 * Carries the clicked cell's row, column, row and column indices and value to click handlers.
 */
using lornerex.App.Data;

namespace lornerex.App.UI;

/// <summary>Data klepnutí na buňku tabulky.</summary>
public class CellClickEventArgs : EventArgs
{
    public bbDataSourceRow Row { get; set; } = null!;
    public bbDataColumn Column { get; set; } = null!;
    public int RowIndex { get; set; }
    public int ColumnIndex { get; set; }
    public object? Value { get; set; }
}
