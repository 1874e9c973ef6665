using lornerex.App.Data;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Data pro vykreslení vlastní buňky tabulky. Registrovaný handler nastaví <see cref="Handled"/> = true
/// a vykreslí buňku do <see cref="Canvas"/> v rámci <see cref="Bounds"/>.
/// </summary>
public class DrawCellEventArgs : EventArgs
{
    public SKCanvas Canvas { get; set; } = null!;

    /// <summary>Ohraničení buňky.</summary>
    public SKRect Bounds { get; set; }

    /// <summary>Pořadí řádku v aktuálních (filtrovaných+řazených) datech.</summary>
    public int RowIndex { get; set; }

    /// <summary>Pořadí sloupce v aktuálních zobrazených sloupcích.</summary>
    public int ColumnIndex { get; set; }

    public bbDataColumn Column { get; set; } = null!;
    public bbDataSourceRow Row { get; set; } = null!;

    /// <summary>Hodnota buňky.</summary>
    public object? Value { get; set; }

    /// <summary>Buňka je ve vybraném řádku.</summary>
    public bool IsSelected { get; set; }

    /// <summary>Výchozí barvy defaultního vykreslení.</summary>
    public SKColor DefaultBackColor { get; set; }
    public SKColor DefaultForeColor { get; set; }

    /// <summary>
    /// When a handler leaves this false, the default drawing uses DefaultBackColor and
    /// DefaultForeColor.
    /// </summary>
    public bool Handled { get; set; }
}

/// <summary>
/// Data pro vykreslení vlastního obsahu záhlaví sloupce.
/// </summary>
public class DrawHeaderEventArgs : EventArgs
{
    public SKCanvas Canvas { get; set; } = null!;
    public SKRect Bounds { get; set; }
    public bbDataColumn Column { get; set; } = null!;
    public int ColumnIndex { get; set; }
    public object? Value { get; set; }

    /// <summary>Výchozí barvy defaultního vykreslení.</summary>
    public SKColor DefaultBackColor { get; set; }
    public SKColor DefaultForeColor { get; set; }

    /// <summary>
    /// Same contract as the cell variant: true means the handler has drawn the header itself.
    /// </summary>
    public bool Handled { get; set; }
}
