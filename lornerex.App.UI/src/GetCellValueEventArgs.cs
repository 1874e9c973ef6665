using lornerex.App.Data;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Lets a handler replace the rendered value and text colour of a cell; Value is what gets drawn,
/// OriginalValue keeps the raw model value.
/// </summary>
public class GetCellValueEventArgs : EventArgs
{
    /// <summary>Pořadí řádku v aktuálních (filtrovaných+řazených) datech.</summary>
    public int RowIndex { get; set; }

    /// <summary>Pořadí sloupce v aktuálních zobrazených sloupcích.</summary>
    public int ColumnIndex { get; set; }

    public bbDataColumn Column { get; set; } = null!;
    public bbDataSourceRow Row { get; set; } = null!;

    /// <summary>Hodnota vlastnosti z datového modelu — dosud neformátovaná.</summary>
    public object? OriginalValue { get; set; }

    /// <summary>Hodnota k vykreslení.</summary>
    public object? Value { get; set; }

    /// <summary>Barva textu buňky.</summary>
    public SKColor? ForeColor { get; set; }
}
