/*
 * Passes a cell's row, column and value to a handler, which may set ToolTip to supply its tooltip.
 */
using lornerex.App.Data;

namespace lornerex.App.UI;

public class GetCellToolTipEventArgs : EventArgs
{
    public bbDataSourceRow Row { get; set; } = null!;
    public bbDataColumn Column { get; set; } = null!;
    public object? Value { get; set; }

    /// <summary>Tooltip pro danou buňku.</summary>
    public string? ToolTip { get; set; }
}
