/*
 * Acts as the top of the UI object tree. It has no parent, owns the tooltip manager and its
 * window, and adds root-only steps around the base object's layout, paint, animation, localization
 * and move handling. Before each paint it walks the children top-down and suspends every child
 * that comes after the first initialized exclusive one. ShowDialog adds a dialog as a child, gives
 * it focus, waits for its result, then removes it and gives focus back to the topmost remaining
 * initialized dialog. SetResolution stores a target size that UpdateLayoutResolutionMatrix turns
 * into a uniform scale matrix.
 */
using System.Diagnostics.CodeAnalysis;

namespace lornerex.App.UI;

public class uiRoot : uiObject
{
    /// <summary>
    /// Times each root layout pass under the label shown.
    /// </summary>
    private readonly uiStatwatch_ths layoutSW = new("ROOT-UpdateLayout");
    /// <summary>
    /// The target size stored by SetResolution only takes effect while this flag is true.
    /// </summary>
    private bool useResolution;
    private int resolutionWidth;
    private int resolutionHeight;

    public uiRoot()
        : base(null, null)
    {
        Name = "root";
        // The tooltip window is built with this root as its argument, before InitializeInternal
        // runs.
        ToolTipManager = new uiToolTipManager(new uiToolTipWindow(this));

        InitializeInternal();
    }

    public override bool HasUIRoot => true;

    /// <summary>
    /// Visits children top-down. Every child up to and including the first initialized exclusive
    /// one gets IsSuspended false, and every child after it gets true, because the flag is assigned
    /// before it is raised. Example: visit order A, B (exclusive, initialized), C leaves A and B
    /// active and C suspended.
    /// </summary>
    internal void UpdateExclusiveSuspended()
    {
        var susp = false;

        Children.ForEachDown(x =>
        {
            x.IsSuspended = susp;

            if (x.IsInitialized && x.isExclusive)
                susp = true;
        });
    }

    /// <summary>
    /// Zeigt einen modalen Dialog an und wartet auf sein Ergebnis.
    /// Unterstuetzt verschachtelte Dialoge dank Stack-Logik.
    /// </summary>
    [SuppressMessage("Spell", "CPS200:Rechtschreibfehler.", Justification = "<Ausstehend>")]
    public override async Task<bool> ShowDialog(uiDialog_Base dialog)
    {
        // Adding the dialog as a child puts it into painting and into the top-down walks used for
        // suspension and for FindTopDialog.
        Add(dialog);

        // Den Dialog explizit aktivieren, um Tab/Enter-Events direkt zu abonnieren
        uiEngine.FocusedControl = dialog;

        // The caller resumes here only once the dialog result is set. A nested ShowDialog call
        // awaits its own dialog independently.
        await dialog.DialogResult.WaitForResult();

        // Nach dem Schließen den aktiven Dialog neu suchen und Fokus dorthin geben.
        Remove(dialog);
        // Focus goes to the topmost initialized dialog still open, or to null when none remains.
        uiEngine.FocusedControl = FindTopDialog();

        // Read after removal. This is true only when the result was accepted.
        return dialog.DialogResult.IsAccepted;
    }

    /// <summary>
    /// The first initialized dialog the top-down iteration visits wins. The result is null if no
    /// child is a dialog.
    /// </summary>
    private uiDialog_Base? FindTopDialog()
    {
        uiDialog_Base? top = null;
        Children.ForEachDown(o =>
        {
            // The null check keeps the first match, so later dialogs in the walk are ignored.
            if (top == null && o is uiDialog_Base dlg && dlg.IsInitialized)
                top = dlg;
        });
        return top;
    }

    public void SetResolution(int width, int height)
    {
        useResolution = true;
        resolutionWidth = width;
        resolutionHeight = height;
    }

    public void ResetResolution()
    {
        useResolution = false;
    }

    /// <summary>
    /// Without a target resolution the root simply fills the surface. With one, the scale is the
    /// inverse of the larger of target/surface per axis, which is the smaller of surface/target, so
    /// the whole target fits. Example: surface 1000x1000 and target 2000x1000 give scaleX 2 and
    /// scaleY 1, so the scale is 0.5. Surface 1920x1080 and target 1280x720 give a scale of 1.5.
    /// </summary>
    internal void UpdateLayoutResolutionMatrix(float width, float height)
    {
        if (!useResolution)
        {
            Place(0, 0, width, height);
            return;
        }

        // An int divided by a float gives float division, so fractional ratios survive.
        var scaleX = resolutionWidth / width;
        var scaleY = resolutionHeight / height;
        var scaleXY = scaleX > scaleY ? scaleX : scaleY;
        scaleXY = 1 / scaleXY;

        Matrix = SkiaSharp.SKMatrix.CreateScale(scaleXY, scaleXY);
        Place(0, 0, width, height);
    }

    public override void UpdateLayout()
    {
        layoutSW.Begin();
        base.UpdateLayout();
        layoutSW.End();
    }

    protected override void BeginPaint(SkiaSharp.SKCanvas c)
    {
        // Suspension is recomputed on every paint, so a dialog becoming exclusive or initialized
        // takes effect on the next frame.
        UpdateExclusiveSuspended();

        base.BeginPaint(c);
    }

    #region ToolTip

    public override uiToolTipManager ToolTipManager { get; }

    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);
        CheckLocVersion();
        // The tooltip manager ticks and its window animates after the normal child animation. The
        // window is animated here because it is not among the root's children.
        ToolTipManager.Tick();
        ToolTipManager.Window.AnimateInternal(ac);
    }

    protected override void OnLocChanged()
    {
        base.OnLocChanged();

        // Children refresh their localized content first, then the tooltip window and its
        // children, which are not reached through the root's children.
        ForEachChild(x => x.CheckLocVersion());

        ToolTipManager.Window.CheckLocVersion();
        ToolTipManager.Window.ForEachChild(x => x.CheckLocVersion());
    }

    internal override void MoveInternal(uiEvent_Move evt, ref bool handled)
    {
        // Tooltips are cleared, and the base move handling is bracketed by BeginMove and EndMove,
        // so that code inside can raise a new tooltip.
        ToolTipManager.Clear();
        ToolTipManager.BeginMove();

        base.MoveInternal(evt, ref handled);

        ToolTipManager.EndMove();
    }

    protected override void PaintChildren(SkiaSharp.SKCanvas c, SkiaSharp.SKMatrix currentMatrix, 
        SkiaSharp.SKRect screenClipRect)
    {
        base.PaintChildren(c, currentMatrix, screenClipRect);

        // The tooltip is painted after all children so it sits on top. Its position is updated
        // from the current local mouse position first. The drawn counter is local and its value is
        // not used.
        if (ToolTipManager.Window is {IsVisible: true})
        {
            ToolTipManager.Window.UpdatePosition(MousePositionLocal, screenClipRect);

            var drawn = 0;
            ToolTipManager.Window.Paint(c, currentMatrix, screenClipRect, ref drawn);
        }
    }

    #endregion

    protected override void PostPaint(SkiaSharp.SKCanvas c)
    {
        base.PostPaint(c);
    }
}
