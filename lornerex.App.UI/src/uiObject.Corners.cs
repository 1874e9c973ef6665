using SkiaSharp;

namespace lornerex.App.UI;

// Per-corner rounding and the dash gap of the border (set by Setup.Rounding(4 corners) and
// Setup.BorderDash(dash, gap)).
public partial class uiObject
{
    /// <summary>
    /// Radii of the corners (left-top, right-top, right-bottom, left-bottom); null draws every
    /// corner with Rounding.
    /// </summary>
    public SKPoint[] RoundingCorners { get; set; }

    /// <summary>
    /// Blank length between dashes of a dashed border; 0 or less uses two thirds of BorderDash.
    /// </summary>
    public float BorderDashGap { get; set; }

    /// <summary>
    /// The rounded shape of rect: the corner radii when they are set, else Rounding on all four.
    /// </summary>
    protected SKRoundRect RoundRect(SKRect rect)
    {
        if(RoundingCorners == null)
            return new SKRoundRect(rect, Rounding);
        var rr = new SKRoundRect();
        rr.SetRectRadii(rect, RoundingCorners);
        return rr;
    }
}
