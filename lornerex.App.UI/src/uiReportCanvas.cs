using SkiaSharp;
namespace lornerex.App.UI;

/// <summary>
/// The view2d part of the report view. All painting and all input is delegated
/// straight to <see cref="uiReportView"/> - this class only forwards what the
/// base view2d would otherwise swallow (view2d treats any press as grab/drag).
/// </summary>
public class uiReportCanvas : uiView2D
{
    /// <summary>
    /// Remains null until Attach is called; every forwarded call checks for that and returns early
    /// if so.
    /// </summary>
    private uiReportView report;

    /// <summary>color of the page shadow under each page</summary>
    public SKColor ShadowColor { get; set; } = new SKColor(0, 0, 0, 60);

    /// <summary>size of the page shadow in world units (points)</summary>
    public float ShadowOffset { get; set; } = 6;

    public uiReportCanvas(string classes = null, uiStyle style = null)
      : base(classes, style)
    { 
    }
    
    /// <summary>called by the host view when the user assigns/removes a report</summary>
    internal void Attach(uiReportView view) => report = view;

    protected override void PaintWorld(SKCanvas c, SKRect visibleWorld)
    {
        // The base world paint happens first, so pages are drawn on top of whatever it puts down.
        base.PaintWorld(c, visibleWorld);

        if (report is null) return;

        // Called on every paint, which makes the fit-once logic the responsibility of the report
        // view.
        report.FitOnFirstPaint();
        report.PaintPages(c, visibleWorld, ShadowColor, ShadowOffset);
    }

    public override void Click(uiEvent_Click evt, ref bool handled)
    {
        // The base handler runs first so the view keeps its own click behavior, and the click is
        // then forwarded as a world point.
        base.Click(evt, ref handled);

        if (report is null) return;
        
        report.CanvasClick(ScreenToWorld(evt.Point));
    }

    public override void Move(uiEvent_Move evt, ref bool handled)
    {
        base.Move(evt, ref handled);

        if (report is null) return;

        // only mouse movement updates the hover
        if (evt.Source != uiTouchSource.CursorMove) return;

        report.CanvasHover(ScreenToWorld(evt.EndPosition));
    }

    public override string GetToolTip(SKPoint localPoint)
    {
        // When there is no report or it gives no tooltip, the base tooltip is used instead.
        return report?.CanvasToolTip(ScreenToWorld(localPoint)) ?? base.GetToolTip(localPoint);
    }
}
