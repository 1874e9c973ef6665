using lornerex.App.ReporterEngine;
using SkiaSharp;
namespace lornerex.App.UI;

/// <summary>
/// One report page placed on the report's world plane.
/// The rect is always in world coordinates - painting maps it onto the screen
/// through the current world-to-screen transform.
/// </summary>
public class uiReportPage
{
    /// <summary>
    /// Converts millimeters to PostScript points: 72 points per inch and 25.4 mm per inch, so 1 mm
    /// is about 2.835 pt.
    /// </summary>
    public const float MM_TO_POINTS = 72f / 25.4f;

    public uiReportPage() { }

    public uiReportPage(float widthMM, float heightMM, string documentName = "")
    {
        WidthMM = widthMM;
        HeightMM = heightMM;
        DocumentName = documentName;
    }

    public uiReportPage(Page page, Document document, int documentIndex = 0)
    {
        Page = page;
        Document = document;
        DocumentIndex = documentIndex;
        DocumentName = document.Name;
        // Sizes come from the page item's position in points, so the millimeter properties are
        // only derived from them.
        WidthPoints = ((Item) page).Position.Width.Points;
        HeightPoints = ((Item) page).Position.Height.Points;
    }

    /// <summary>
    /// The full data page this proxy paints and hits. Null while the proxy was
    /// built from plain dimensions (tests) - the paint and the mouse logic then
    /// only use WorldRect, so they work without a document.
    /// </summary>
    public Page Page { get; set; }

    /// <summary>the document that holds the page - owner of all its items</summary>
    public Document Document { get; set; }

    /// <summary>order of the document in the report</summary>
    public int DocumentIndex { get; set; }

    /// <summary>
    /// Points are what is stored; the millimeter values are converted on every get and set.
    /// </summary>
    public float WidthMM { get => WidthPoints / MM_TO_POINTS; set => WidthPoints = value * MM_TO_POINTS; }
    public float HeightMM { get => HeightPoints / MM_TO_POINTS; set => HeightPoints = value * MM_TO_POINTS; }

    /// <summary>
    /// The default size is A4 portrait, 210 × 297 mm, which is about 595 × 842 pt.
    /// </summary>
    public float WidthPoints { get; set; } = 210f * MM_TO_POINTS;
    public float HeightPoints { get; set; } = 297f * MM_TO_POINTS;

    /// <summary>name of the document the page belongs to</summary>
    public string DocumentName { get; set; } = "";

    /// <summary>number of the page, 1 based, over the whole report</summary>
    public int Number { get; internal set; }

    /// <summary>total number of pages in the report</summary>
    public int PageCount { get; internal set; }

    /// <summary>where the page is in world coordinates - set by the report layout</summary>
    public SKRect WorldRect { get; internal set; } = SKRect.Empty;

    /// <summary>center of the page in world coordinates</summary>
    public SKPoint WorldCenter => new(WorldRect.Left + WorldRect.Width / 2, WorldRect.Top + WorldRect.Height / 2);

    /// <summary>A4 portrait shortcut</summary>
    public static uiReportPage A4(string documentName = "")
        => new(210f, 297f, documentName);

    /// <summary>A4 landscape shortcut</summary>
    public static uiReportPage A4Landscape(string documentName = "")
        => new(297f, 210f, documentName);
}
