/*
 * Holds a child's grid placement: Column and Row default to 0, and each span defaults to 1.
 */
using SkiaSharp; 

namespace lornerex.App.UI;

public class uiLayoutBehavior_Grid
{
    public int Column { get; set; } = 0;
    public int Row { get; set; } = 0;
    public int ColumnSpan { get; set; } = 1;
    public int RowSpan { get; set; } = 1;
}
