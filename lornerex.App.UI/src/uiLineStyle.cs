/*
 * Lists the four line styles: solid, dashed, dotted and dash-dot.
 */
namespace lornerex.App.UI;


public enum uiLineStyle
{
    Solid,
    Dashed,
    Dotted,
    DashDot
}
