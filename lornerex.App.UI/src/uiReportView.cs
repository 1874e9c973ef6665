using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Report viewer component: renders a set of pages (via <see cref="uiReportCanvas"/> and
/// <see cref="uiReportPage"/>) and provides a viewer toolbar with zoom, paging and print actions.
/// </summary>
[dataComponent("ReportView")]
public class uiReportView : uiObject
{
    static readonly bbLoc LOC_FitAll = new("3d8ad801-9bd5-4d62-ae10-474215a2d9c0", "Vše", bbLocalizationPriority.L2, "náhled reportu - tlačítko zobrazí všechny dokumenty najednou");
    static readonly bbLoc LOC_FitDocument = new("e3749481-97c4-4f93-bdca-13680cc6e1ba", "Dokument", bbLocalizationPriority.L2, "náhled reportu - tlačítko zobrazí celý dokument (všechny jeho stránky)");
    static readonly bbLoc LOC_FitPage = new("61da1090-6193-4dbb-a2ee-1dfb146cdd4a", "Stránka", bbLocalizationPriority.L2, "náhled reportu - tlačítko zobrazí jednu celou stránku");
    static readonly bbLoc LOC_FitPageWidth = new("3b41bf43-ba43-4dab-8c04-679017e56406", "Šířka", bbLocalizationPriority.L2, "náhled reportu - tlačítko roztáhne šířku stránky na šířku náhledu a zobrazí její horní část");
    static readonly bbLoc LOC_Print = new("4c1af5eb-29f9-43ee-b185-83b264fa7703", "Tisk", bbLocalizationPriority.L2, "náhled reportu - tlačítko tisku / exportu do PDF");
    static readonly bbLoc LOC_Refresh = new("4f6ac713-59a8-4084-b9c0-1d53644f327d", "Aktualizovat", bbLocalizationPriority.L2, "náhled reportu - tlačítko přestaví report po odložených změnách");
    static readonly bbLoc LOC_ZoomIn = new("a6cb4925-0bb7-4d27-bf29-1eff8bf723c6", "+", bbLocalizationPriority.L2, "náhled reportu - tlačítko přiblížení (zoom in), krátký symbol nebo znak");
    static readonly bbLoc LOC_ZoomOut = new("2a260e3a-2c76-40fd-888e-60f164a56596", "-", bbLocalizationPriority.L2, "náhled reportu - tlačítko oddálení (zoom out), krátký symbol nebo znak");
    static readonly bbLoc LOC_PrevPage = new("ea82ac3f-60cf-4fb3-9ba1-c64ed09fdcf8", "<", bbLocalizationPriority.L2, "náhled reportu - tlačítko na předchozí stránku; šipka doleva, v jazycích psaných zprava doleva opačně");
    static readonly bbLoc LOC_NextPage = new("2c81539e-ae35-427d-877a-c115298c125e", ">", bbLocalizationPriority.L2, "náhled reportu - tlačítko na další stránku; šipka doprava, v jazycích psaných zprava doleva opačně");

    //
    // Design:

    uiText txtPage;
    uiButton butRefresh;
    uiButton butPrint;
    uiObject actionsPanel;
    uiObject actionsSeparator;
    uiReportPage? lastActivePage;

    /// <summary>
    /// Invoked when the user clicks an item on the canvas; see <see cref="uiReportClickContext"/>.
    /// </summary>
    public Func<uiReportClickContext, Task<uiReportClickResult>>? OnItemClick;

    /// <summary>
    /// Invoked by the viewer's refresh button to rebuild the report.
    /// </summary>
    public Func<Task<Reporter>>? OnRebuild;

    /// <summary>
    /// Colour used for accented buttons - see <see cref="ApplyAccent"/> and <see cref="uiReportViewAction.Accent"/>.
    /// </summary>
    public SKColor AccentColor { get; set; } = new(76, 175, 80);

    /// <summary>
    /// Space between consecutive pages (ratio of page width; 0.05 = 5 % of page width).
    /// </summary>
    public float PageSpacing { get; set; } = 0.05f;

    /// <summary>
    /// Extra vertical space between documents (ratio of page height; 0.1 = 10 %).
    /// </summary>
    public float DocumentSpacing { get; set; } = 0.1f;

    bool printAccent;

    /// <summary>
    /// Constructs report view.
    /// </summary>
    /// <param name="classes"></param>
    /// <param name="style"></param>
    public uiReportView(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        // Setup must exist before Design runs, because every child is configured through its Setup
        // chain.
        Setup = new uiReportViewSetup(this);
        Setup.Layout_Dock_Fill();
        Design();
        // Styles are applied last so that class styles override the defaults set in Design.
        Style.Apply(this, classes);
    }

    /// <summary>
    /// Fluent layout API; structure mirrors the component hierarchy.
    /// </summary>
    public uiReportViewSetup Setup { get; private set; }

    /// <summary>
    /// Gets the viewer toolbar (zoom, paging, print buttons plus room for host actions).
    /// </summary>
    public uiObject Toolbar { get; private set; }

    /// <summary>
    /// Gets the canvas hosting the report pages.
    /// </summary>
    public uiReportCanvas Canvas { get; private set; }

    private void Design()
    {
        Toolbar = Add<uiObject>(o => o.Setup.Layout_Dock_Left(uiAlign.Stretch).Width_Content()
            .Height_Fit().Padding("0.5h").Spacing("0.5h")
            .ColorBackground(Theme.Color_BackgroundSecondary));

        // Zoom is clamped between 0.02 and 10; the zoom buttons multiply by 1.25 and 0.8, so one
        // press in and one press out returns to the same zoom until a limit clips it.
        Canvas = Add<uiReportCanvas>(o => o.Setup.Layout_Dock_Fill().ColorBackground(Theme.Color_Line)
            .ViewZoomLimits(0.02f, 10.0f));
        Canvas.Attach(this);

        // host-defined actions panel (empty by default; filled by SetActions):
        actionsPanel = Toolbar.Add<uiObject>(o => o.Setup.Layout_Flow(uiAlign.Stretch)
            .Height_Content().Spacing("0.5h"));
        actionsPanel.IsVisible = false;
        // The separator is created right after the actions panel so host actions stay above the
        // print button in the toolbar.
        actionsSeparator = ToolbarSeparator();
        actionsSeparator.IsVisible = false;

        butPrint = ToolbarButton(LOC_Print, b => OnPrint?.Invoke(this));
        ToolbarSeparator();
        ToolbarButton(LOC_FitAll, b => ViewFitAll());
        ToolbarButton(LOC_FitDocument, b => ViewFitDocument());
        ToolbarButton(LOC_FitPage, b => ViewFitPage());
        ToolbarButton(LOC_FitPageWidth, b => ViewFitPageWidth());
        ToolbarButton(LOC_ZoomIn, b => Canvas.ViewZoom *= 1.25f);
        ToolbarButton(LOC_ZoomOut, b => Canvas.ViewZoom *= 0.8f);
        ToolbarButton(LOC_PrevPage, b => PrevPage());
        ToolbarButton(LOC_NextPage, b => NextPage());
        butRefresh = ToolbarButton(LOC_Refresh, async b =>
        {
            try { await Rebuild(); }
            catch (Exception ex) { await uiDialog_Error.Show(ex); }
        });
        // The refresh button starts hidden and is shown only by UpdateRefreshButton while
        // DeferredChanges is greater than zero.
        butRefresh.IsVisible = false; // shown only when there are deferred changes

        txtPage = Toolbar.Add<uiText>(o => o.Setup.Layout_Flow(uiAlign.Center)
            .Text("").Margin("0 0.5h 0 0"));
    }

    private uiObject ToolbarSeparator() => Toolbar.Add<uiLine>(l => l.Setup.Layout_Flow(uiAlign.Stretch)
        .Height("0.5h"));

    private uiButton ToolbarButton(bbLoc caption, Action<uiButton> onClick) => Toolbar.Add<uiButton>(o => o.Setup.Layout_Flow(uiAlign.Stretch)
        .Caption(caption).OnClick(btn => onClick(btn)));

    //
    // Pages & coordinates:

    readonly List<uiReportPage> pages = new();

    /// <summary>
    /// Gets all pages (all documents), in display order.
    /// </summary>
    public IReadOnlyList<uiReportPage> Pages => pages;

    /// <summary>
    /// Gets world bounds containing all pages.
    /// </summary>
    public SKRect WorldBounds { get; private set; } = SKRect.Empty;

    /// <summary>
    /// Gets number of documents.
    /// </summary>
    public int DocumentCount { get; private set; }

    /// <summary>
    /// Gets the context used for painting pages.
    /// </summary>
    public PaintContext PaintContext { get; private set; } = PaintContext.Preview;

    /// <summary>
    /// Replaces pages with the given <see cref="Document"/> (the document's page structure is decoupled - the document can be rebuilt independently).
    /// </summary>
    /// <param name="document"></param>
    public void SetDocument(Document document)
    {
        // Every page gets document index 0, so a single document is laid out as one row with no
        // name heading.
        var lst = new List<uiReportPage>();
        foreach (var page in document.Pages)
            lst.Add(new uiReportPage(page, document, 0));
        SetPages(lst);
    }

    /// <summary>
    /// Replaces pages with all documents of the <see cref="Reporter"/> (each document on its own row).
    /// </summary>
    /// <param name="reporter"></param>
    public void SetReporter(Reporter reporter)
    {
        var lst = new List<uiReportPage>();
        int di = 0;
        foreach (var document in reporter.Documents)
        {
            foreach (var page in document.Pages)
                lst.Add(new uiReportPage(page, document, di));
            // The document index grows even when a document has no pages, so the shown "n / count"
            // for documents can skip a number.
            di++;
        }
        SetPages(lst);
    }

    /// <summary>
    /// Replaces pages; layout (world coordinates), page numbers and world bounds are recalculated.
    /// </summary>
    /// <param name="newPages"></param>
    public void SetPages(IEnumerable<uiReportPage> newPages)
    {
        pages.Clear();
        pages.AddRange(newPages);
        LayoutPages();
        // A pending PageWidth fit requested before the pages arrive is kept; otherwise new pages
        // get a whole-page fit on the next paint.
        if (pendingFit == PendingFit.None)
            pendingFit = PendingFit.Page;
        Invalidate(0, false, false);
    }

    private void LayoutPages()
    {
        var bounds = SKRect.Empty;
        float x = 0, y = 0, rowHeight = 0;
        // The int.MinValue marker means no document has been seen yet, so the first document
        // starts at y = 0 with no spacing added above it.
        int n = 1, lastDoc = int.MinValue, docsCount = 0;
        foreach (var page in pages)
        {
            if (page.DocumentIndex != lastDoc)
            {
                // move down to the next document:
                if (lastDoc != int.MinValue)
                    y += rowHeight * (1 + DocumentSpacing);
                lastDoc = page.DocumentIndex;
                docsCount++;
                x = 0;
                rowHeight = 0;
                n = 1;
            }
            page.Number = n++;
            page.WorldRect = SKRect.Create(x, y, page.WidthPoints, page.HeightPoints);
            // An empty rect is not unioned, because the union would pull the bounds toward the
            // origin.
            bounds = bounds == SKRect.Empty ? page.WorldRect : SKRect.Union(bounds, page.WorldRect);
            if (page.HeightPoints > rowHeight)
                rowHeight = page.HeightPoints;
            // Pages flow to the right. For example, 595 pt pages with 0.05 spacing start at x = 0,
            // 624.75, 1249.5 and so on.
            x += page.WidthPoints * (1 + PageSpacing);
        }
        // total page counts per document:
        foreach (var page in pages)
        {
            // Counting pages per document is quadratic in the page count; it only affects the "n /
            // count" label.
            int c = 0;
            foreach (var q in pages)
                if (q.DocumentIndex == page.DocumentIndex) c++;
            page.PageCount = c;
        }
        DocumentCount = docsCount;
        WorldBounds = bounds;
    }

    /// <summary>
    /// Gets page nearest to center of view (world coordinates).
    /// </summary>
    public uiReportPage? ActivePage
    {
        get
        {
            // Ties keep the earlier page, so with equal distances the first page in display order
            // wins. With no pages the result is null.
            uiReportPage? best = null;
            float bestD = float.MaxValue;
            var c = Canvas.ViewPosition;
            foreach (var page in pages)
            {
                var pc = page.WorldCenter;
                float dx = pc.X - c.X, dy = pc.Y - c.Y;
                float d = dx * dx + dy * dy;
                if (d < bestD)
                {
                    bestD = d;
                    best = page;
                }
            }
            return best;
        }
    }

    /// <summary>
    /// Gets world bounds of one document.
    /// </summary>
    /// <param name="documentIndex"></param>
    public SKRect DocumentBounds(int documentIndex)
    {
        var bounds = SKRect.Empty;
        foreach (var page in pages)
            if (page.DocumentIndex == documentIndex)
                bounds = bounds == SKRect.Empty ? page.WorldRect : SKRect.Union(bounds, page.WorldRect);
        return bounds;
    }

    enum PendingFit { None, Page, PageWidth }
    PendingFit pendingFit = PendingFit.Page;

    internal void FitOnFirstPaint()
    {
        if (pendingFit == PendingFit.None)
            return;
        if (pages.Count == 0)
            return; // keep pending until pages arrive

        // The pending state is cleared before fitting so that a repaint caused by the fit does not
        // fit again.
        var fit = pendingFit;
        pendingFit = PendingFit.None;
        if (fit == PendingFit.PageWidth)
            ViewFitPageWidth(pages[0]);
        else
            ViewFitPage(pages[0]);
    }

    /// <summary>
    /// Arranges paging pages to fit page width on areas width when view is painted for first time.
    /// </summary>
    public void FitPageWidthOnNextPaint()
    {
        pendingFit = PendingFit.PageWidth;
        Invalidate(0, false, false);
    }

    /// <summary>
    /// Zooms to fit (page width of active page + small horizontal padding).
    /// </summary>
    /// <param name="page">nothing to use active page, otherwise arranges view to display provided page</param>
    public void ViewFitPageWidth(uiReportPage? page = null)
    {
        page ??= ActivePage;
        if (page == null)
            return;
        var area = Canvas.GetPaddingRect();
        var b = page.WorldRect;
        // Fitting is skipped while the canvas has no size yet, so the division never sees zero.
        if (area.Width <= 0 || area.Height <= 0 || b.Width <= 0)
            return;
        // The zoom fits the page width plus 2.5 % padding on each side. For example, a 600 px area
        // and a 595 pt page give 600 / 624.75, about 0.96.
        float pad = b.Width * 0.025f; // ~2.5 % of page width on each side
        Canvas.ViewZoom = area.Width / (b.Width + 2 * pad);
        float viewH = area.Height / Canvas.ViewZoom;
        // The view is centred so that the top of the page, less the padding, sits at the top edge
        // of the visible area.
        Canvas.ViewPosition = new SKPoint(b.MidX, b.Top - pad + viewH / 2);
    }

    /// <summary>
    /// Zooms to fit all pages.
    /// </summary>
    public void ViewFitAll()
    {
        if (pages.Count == 0)
            return;
        Canvas.ViewFitToRect(WorldBounds, 1.05f);
    }

    /// <summary>
    /// Zooms to fit active document (all its pages).
    /// </summary>
    public void ViewFitDocument()
    {
        var p = ActivePage;
        if (p == null)
            return;
        Canvas.ViewFitToRect(DocumentBounds(p.DocumentIndex), 1.05f);
    }

    /// <summary>
    /// Zooms to fit complete page.
    /// </summary>
    /// <param name="page">nothing to use active page, otherwise arranges view to display provided page</param>
    public void ViewFitPage(uiReportPage? page = null)
    {
        page ??= ActivePage;
        if (page == null)
            return;
        Canvas.ViewFitToRect(page.WorldRect, 1.05f);
    }

    /// <summary>
    /// Moves view to the next page (or next document if the active page is the last one).
    /// </summary>
    public void NextPage() => MoveToPage(1);

    /// <summary>
    /// Moves view to the previous page (or the last page of the previous document if the active page is the first one).
    /// </summary>
    public void PrevPage() => MoveToPage(-1);

    private void MoveToPage(int step)
    {
        var p = ActivePage;
        if (p == null)
            return;
        // Paging stops at the first and last page overall, but it crosses document boundaries
        // because pages are in one flat list.
        int i = pages.IndexOf(p) + step;
        if (i < 0 || i >= pages.Count)
            return;
        var np = pages[i];
        // move the view by the offset between the active and the target page:
        Canvas.ViewMove(np.WorldRect.Left - p.WorldRect.Left, np.WorldRect.Top - p.WorldRect.Top);
    }

    //
    // Painting:

    // paints pages visible within world rectangle:
    internal void PaintPages(SKCanvas c, SKRect visibleWorld, SKColor shadowColor, float shadowOffset)
    {
        using var shadowPaint = new SKPaint { IsStroke = false, Color = shadowColor };
        using var pagePaint = new SKPaint { IsStroke = false, Color = SKColors.White };
        foreach (var page in pages)
        {
            // The name is drawn outside the visibility test because it sits above the page's
            // rectangle.
            if (page.Number == 1 && DocumentCount > 1)
                PaintDocumentName(c, page, visibleWorld);
            if (page.WorldRect.IntersectsWith(visibleWorld))
            {
                var sr = page.WorldRect;
                sr.Offset(shadowOffset, shadowOffset);
                c.DrawRect(sr, shadowPaint);
                c.DrawRect(page.WorldRect, pagePaint);
                PaintPage(c, page, visibleWorld);
            }
        }
    }

    // zoom-independent name of document, bottom left above the first page:
    private void PaintDocumentName(SKCanvas c, uiReportPage page, SKRect visibleWorld)
    {
        if (string.IsNullOrEmpty(page.DocumentName))
            return;
        float z = Canvas.ViewZoom;
        if (z <= 0) return;
        const float screenSize = 14, screenMargin = 6;
        // Dividing by the zoom keeps the text 14 px on screen. For example, at zoom 0.5 the font
        // size is 28 world units.
        float size = screenSize / z;
        float margin = screenMargin / z;
        using var font = new SKFont(SKTypeface.Default, size);
        using var paint = new SKPaint { IsAntialias = true, Color = Theme.Color_Foreground };
        c.DrawText(page.DocumentName, page.WorldRect.Left, page.WorldRect.Top - margin, SKTextAlign.Left, font, paint);
    }

    // a page is drawn by the item covering its whole area:
    // page coordinates are absolute from its top left corner (= zero)
    protected virtual void PaintPage(SKCanvas c, uiReportPage page, SKRect visibleWorld)
    {
        if (page.Page == null || page.Document == null)
            return;
        using var _ = new SKAutoCanvasRestore(c, true);
        // The translation is pre-concatenated so the page paints in its own coordinates, with (0,
        // 0) at its top left corner, under the current view transform.
        var mtx = c.TotalMatrix.PreConcat(SKMatrix.CreateTranslation(page.WorldRect.Left, page.WorldRect.Top));
        c.SetMatrix(mtx);
        page.Page.Paint(page.Document, c, mtx, PaintContext);
    }

    //
    // ****************************************** Animate

    /// <inheritdoc />
    /// <param name="ac"></param>
    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);
        var p = ActivePage;
        // The label is rebuilt only when the active page changes, not on every animation frame.
        if (p == lastActivePage)
            return;
        lastActivePage = p;
        if (p == null)
            txtPage.Text = "";
        else if (DocumentCount > 1)
            txtPage.Text = $"{p.Number} / {p.PageCount} · {p.DocumentIndex + 1} / {DocumentCount}";
        else
            txtPage.Text = $"{p.Number} / {p.PageCount}";
    }

    //
    // Interaction:

    /// <summary>
    /// Gets number of deferred (not yet applied) changes; the viewer's refresh button is visible while &gt; 0.
    /// </summary>
    public int DeferredChanges { get; private set; }

    /// <summary>
    /// Raised when a print (PDF export) of the report is requested (toolbar Tisk button); the host application handles the actual action.
    /// </summary>
    public event Action<uiReportView>? OnPrint;

    // world point -> (page, item) or null when not hit:
    public (uiReportPage page, ItemHit hit)? HitTestWorld(SKPoint worldPoint)
    {
        foreach (var page in pages)
        {
            if (page.Page == null)
                continue;
            var r = page.WorldRect;
            if (!r.Contains(worldPoint.X, worldPoint.Y))
                continue;
            // World units are points, while item hit tests take millimetres measured from the
            // page's top left corner.
            var x = MM.FromPoints(worldPoint.X - r.Left);
            var y = MM.FromPoints(worldPoint.Y - r.Top);
            var hit = page.Page.HitTest(x, y, true);
            if (hit != null)
                return (page, hit.Value);
        }
        return null;
    }

    /// <summary>
    /// This is async void because it is an event handler; all failures are caught here and shown,
    /// since otherwise they would escape unobserved.
    /// </summary>
    internal async void CanvasClick(SKPoint worldPoint)
    {
        try
        {
            if (OnItemClick == null) return;
            var hit = HitTestWorld(worldPoint);
            if (hit == null)
                return; // click outside items - no default behavior
            var result = await OnItemClick(new uiReportClickContext(this, hit.Value.page,
                hit.Value.hit.Item));
            switch (result)
            {
                case uiReportClickResult.Repaint:
                    Invalidate(0, false, false);
                    break;
                case uiReportClickResult.Rebuild:
                    await Rebuild();
                    break;
                case uiReportClickResult.Deferred:
                    // A deferred click only counts the change; the report is rebuilt later through
                    // the refresh button.
                    DeferredChanges++;
                    UpdateRefreshButton();
                    Invalidate(0, false, false);
                    break;
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    internal string? CanvasToolTip(SKPoint worldPoint)
    {
        foreach (var page in pages)
        {
            if (page.Page == null) continue;
            if (!page.WorldRect.Contains(worldPoint.X, worldPoint.Y)) continue;
            var x = MM.FromPoints(worldPoint.X - page.WorldRect.Left);
            var y = MM.FromPoints(worldPoint.Y - page.WorldRect.Top);
            // Only the first page containing the point is searched, because pages do not overlap.
            return page.Page.HitTest(x, y, item => !string.IsNullOrEmpty(item.ToolTip))?.Item.ToolTip;
        }
        return null;
    }

    internal void CanvasHover(SKPoint worldPoint)
    {
        var hit = HitTestWorld(worldPoint)?.hit.Item;
        // Repainting only when the hovered item changes avoids a redraw on every mouse move.
        if (hit == PaintContext.HoverItem) return;
        PaintContext.HoverItem = hit;
        Invalidate(0, false, false);
    }

    /// <summary>
    /// Rebuilds the report via <see cref="OnRebuild"/>; the view preserves zoom and position (so the document does not "jump").
    /// </summary>
    public async Task Rebuild()
    {
        if (OnRebuild == null)
            return;
        // The view is captured before the rebuild because SetReporter re-lays out the pages and
        // queues a fit.
        var pos = Canvas.ViewPosition;
        float zoom = Canvas.ViewZoom;
        SetReporter(await OnRebuild());
        // A requested PageWidth fit wins over keeping the old position; any other pending fit is
        // dropped so the view does not jump.
        if (pendingFit != PendingFit.PageWidth)
        {
            pendingFit = PendingFit.None;
            Canvas.ViewZoom = zoom;
            Canvas.ViewPosition = pos;
            // If the rebuilt report is smaller, the saved position may show no pages, so the view
            // is recentred.
            EnsurePageVisible();
        }
        DeferredChanges = 0;
        UpdateRefreshButton();
        Invalidate(0, false, false);
    }

    private void EnsurePageVisible()
    {
        if (pages.Count == 0) return;
        var area = Canvas.WorldRect; // visible world area
        foreach (var page in pages)
            if (page.WorldRect.IntersectsWith(area)) return;
        // no page visible - center on the active one:
        var ap = ActivePage;
        if (ap != null)
            Canvas.ViewCenterTo(ap.WorldRect);
    }

    //
    // Host actions and refresh button:

    /// <summary>
    /// Replaces host-defined actions in the toolbar (actions panel + separator; empty by default, hidden when no action is set).
    /// </summary>
    /// <param name="actions"></param>
    public void SetActions(params uiReportViewAction[] actions)
    {
        actionsPanel.Clear();
        foreach (var action in actions)
        {
            // A local copy is captured for the click closure.
            var a = action;
            var button = actionsPanel.Add<uiButton>(o => o.Setup.Layout_Flow(uiAlign.Stretch)
                .Caption(a.Caption).OnClick(btn => a.OnClick()));
            button.IsEnabled = a.Enabled;
            if (a.Enabled && (a.Accent || a.Color != null))
                ApplyAccent(button, true, a.Color);
        }
        actionsPanel.IsVisible = actions.Length > 0;
        actionsSeparator.IsVisible = actions.Length > 0;
        Invalidate_Layout();
    }

    /// <summary>
    /// Gets or sets if the print (PDF export) button is enabled.
    /// </summary>
    public bool PrintEnabled
    {
        get => butPrint.IsEnabled;
        // The accent shows only while printing is enabled; disabling the button restores its
        // styled colours.
        set { butPrint.IsEnabled = value; ApplyAccent(butPrint, printAccent && value); }
    }

    /// <summary>
    /// Gets or sets if the print (PDF export) button is drawn accented (colored) - see <see cref="AccentColor"/>.
    /// </summary>
    public bool PrintAccent
    {
        get => printAccent;
        set { printAccent = value; ApplyAccent(butPrint, value && butPrint.IsEnabled); }
    }

    private void ApplyAccent(uiButton button, bool accent, SKColor? color = null)
    {
        if (accent)
        {
            var c = color ?? AccentColor;
            button.ColorNormalBack = c;
            button.ColorNormalFore = SKColors.White;
            // Hover and pressed states use the same colour made more transparent, with alpha 220
            // and 180.
            button.ColorHoverBack = c.WithAlpha(220);
            button.ColorHoverFore = SKColors.White;
            button.ColorPressedBack = c.WithAlpha(180);
            button.ColorPressedFore = SKColors.White;
        }
        else
        {
            // Reapplying the style resets the colours that were overridden for the accent.
            button.Style.Apply(button);
        }
        Invalidate(0, false, false);
    }

    private void UpdateRefreshButton()
    {
        butRefresh.IsVisible = DeferredChanges > 0;
        // A count is added to the caption only when there are at least two deferred changes.
        butRefresh.Setup.Caption(DeferredChanges > 1
            ? $"{LOC_Refresh.GetText()} ({DeferredChanges})"
            : LOC_Refresh.GetText());
        Invalidate_Layout();
    }
}
