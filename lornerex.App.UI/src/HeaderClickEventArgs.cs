/*
 * Carries the clicked header's column and index, plus a Handled flag a handler can set.
 */
using lornerex.App.Data;

namespace lornerex.App.UI;

/// <summary>Data klepnutí na záhlaví sloupce.</summary>
public class HeaderClickEventArgs : EventArgs
{
    public bbDataColumn Column { get; set; } = null!;
    public int ColumnIndex { get; set; }
    public bool Handled { get; set; }
}
