/*
 * Carries a clicked table row with its data object, an optional column, the WasSelected flag and
 * the touch source.
 */
using lornerex.App.Data;

namespace lornerex.App.UI;

/// <summary>Data klepnutí na řádek tabulky.</summary>
public class RowClickEventArgs : EventArgs
{
    public bbDataSourceRow Row { get; set; } = null!;
    public object? Data { get; set; }
    public bbDataColumn? Column { get; set; }
    public bool WasSelected { get; set; }
    public uiTouchSource Source { get; set; }
}
