/*
 * Keeps a tree of UI nodes drawn with SkiaSharp. Each node holds a local matrix and its inverse, a
 * size request for a two-pass Measure and Place layout, scroll offsets with flick momentum, and an
 * ordered child list. Input arrives as a point in the parent's content space and walks down the
 * tree. At each level it maps through the child's inverse matrix and adds the scroll offset, with
 * the last child tried first, and stops once handled. Painting walks the tree the other way, first
 * to last, composing matrices and narrowing a screen clip rectangle. Attaching and detaching
 * children runs Initialize and Close as reachability of a UI root changes, and layout dirty flags
 * propagate up the parent chain.
 */
using lornerex.App.Calc;
using lornerex.App.Collections;
using lornerex.App.Localization;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace lornerex.App.UI;

public partial class uiObject
{
    public uiObjectSetup Setup { get; }

    public string Name { get; set; }
    public object Tag { get; set; }

    public bool Debug { get; set; }

    /// <summary>
    /// Reads sizes through GetWidthRequest and GetHeightRequest rather than the stored requests, so
    /// subclass overrides of those snapshots are what this diagnostic string shows, together with
    /// the runtime type name and the layout type.
    /// </summary>
    public override string ToString()
    {
        var wRequest = GetWidthRequest();
        var hRequest = GetHeightRequest();

        return GetType().Name
            + " " + this.layoutBehavior.LayoutType.ToString()
            + ", Width  : " + wRequest.Mode.ToString() + "(" + wRequest.Min.ToString() + "," + wRequest.Max.ToString() + ")"
            + ", Height : " + hRequest.Mode.ToString() + "(" + hRequest.Min.ToString() + "," + hRequest.Max.ToString() + ")";
    }

    #region Construct

    /// <summary>
    /// Order in this list is z-order. PaintChildren draws first to last, so later children appear
    /// on top. Every hit-test and input loop walks last to first, so the topmost child sees a point
    /// before the ones beneath it.
    /// </summary>
    protected bbSafeList_ths<uiObject> children = new();

    /// <summary>
    /// Written only by Add, RemoveInternal and Clear; null means this node is detached or is the
    /// top of its tree. HasUIRoot, inherited visibility, enabled and design mode, and every
    /// coordinate mapping walk up through this link.
    /// </summary>
    private uiObject parent;
    private bool isVisible = true;
    private bool isEnabled = true;
    private uiStyle style;
    private bool isFocusable;
    /// <summary>
    /// While set, this node and its whole subtree are skipped by Paint, AnimateInternal, Collide,
    /// every input router and FindFocusables.
    /// </summary>
    private bool isSuspended;
    internal bool isExclusive;
    private bool isDesignMode;
    private bool isInitialized;
    /// <summary>
    /// Local-to-parent transform. matrixInv must stay its inverse because hit testing and
    /// MapScreenToLocal use it, so all changes go through the Matrix setter; assigning this field
    /// directly would leave the inverse stale.
    /// </summary>
    private SKMatrix matrix = SKMatrix.CreateIdentity();
    private SKMatrix matrixInv = SKMatrix.CreateIdentity();

    #region layout

    /// <summary>
    /// Each holds the request (Mode, Min, Value, Max) read by Measure and the Size written by
    /// Place; the fields are readonly, so callers mutate them in place rather than replacing them.
    /// </summary>
    private readonly uiControlSize width = new();
    private readonly uiControlSize height = new();
    private uiThickness margin = new();
    private uiThickness padding = new();
    private readonly uiLayoutBehavior layoutBehavior = new();
    private readonly uiLayoutSettings layoutSettings = new();
    private uiLayoutManager layoutManager = new uiLayoutManager_Combined();
    /// <summary>
    /// Carries the dirty flags set by Invalidate, the rectangle last passed to LayoutApply for its
    /// early exit, the last measure result, and the content size that the scroll limits read.
    /// </summary>
    public uiLayoutState LayoutState = new();

    #endregion

    #region scroll

    /// <summary>
    /// Created lazily by ScrollsPaint from the theme's bar types only while a bar is needed, and
    /// set back to null otherwise, so the click, move and release routing through them only acts
    /// while a bar is showing.
    /// </summary>
    private uiHScrollBar hScroll;
    private uiVScrollBar vScroll;

    /// <summary>
    /// The setters invalidate layout because NeedsVScroll and ScrollsValidate depend on content
    /// size measured during layout.
    /// </summary>
    private bool isVScrollEnabled;
    private bool isHScrollEnabled;

    // Physics state
    private float scrollVelocityX;
    /// <summary>
    /// Velocities in pixels per second, both axes: ScrollsRelease sets them from the flick,
    /// ScrollsAnimate consumes and decays them each frame, and a touch clears them through
    /// ScrollsResetVelocity.
    /// </summary>
    private float scrollVelocityY;

    #endregion

    #region paint props

    public string ToolTip { get; set; } = "";

    /// <summary>
    /// Need for clipping of children.
    /// ScrollOffset transformations occurs in this case!!!
    /// </summary>
    public bool IsClip { get; set; } = true;

    /// <summary>
    /// Transparent is the "draw nothing" value: PaintBackground and PaintBorder compare against it
    /// by exact colour and return early.
    /// </summary>
    public SKColor ColorBackground { get; set; } = SKColors.Transparent;
    public SKColor ColorBorder { get; set; } = SKColors.Transparent;
    /// <summary>
    /// Read only by PaintBorder when Rounding is 0; a rounded border always strokes all four sides.
    /// </summary>
    public uiBorderFlags Borders { get; set; } = uiBorderFlags.all;

    #endregion

    #region Localization

    /// <summary>
    /// Last localization version applied. CheckLocVersion fires OnLocChanged whenever
    /// bbApp.Loc.Version differs from it, so the first check after initialization fires unless the
    /// current version is also 0.
    /// </summary>
    int locVersion = 0;
    /// <summary>
    /// Created on the first LocBind; each pair re-applies one localized text through its callback
    /// when the version changes.
    /// </summary>
    List<(bbLoc, Action<string>)> locBindings;

    #endregion

    /// <summary>
    /// C# runs the derived field initializers before this base constructor, but derived constructor
    /// bodies run after it. Style.Apply therefore sees derived fields that have initializers, yet
    /// nothing set in a derived constructor. The style used is the one passed in, or
    /// uiStyle.Default when that is null. Add&lt;T&gt; relies on every subclass offering this
    /// (classes, style) constructor shape.
    /// </summary>
    public uiObject(string classes = null, uiStyle style = null)
    {
        uiDiag.IncInstance(GetType());

        Setup = new(this);
        this.style = style;

        // apply uiStyle <<<<
        Style.Apply(this, classes);
    }

    /// <summary>
    /// Balances the uiDiag count taken in the constructor, keyed by the same runtime type; it runs
    /// only when the garbage collector finalizes the object, so the counts lag behind detaching.
    /// </summary>
    ~uiObject()
    {
        uiDiag.DecInstance(GetType());
    }

    /// <summary>
    /// Sets InvalidateRequest on this node and on every ancestor up to the top, so a change deep in
    /// the tree forces re-measuring along the whole path; nothing here clears the flag.
    /// </summary>
    internal void Invalidate_LayoutRequest_Internal()
    {
        LayoutState.InvalidateRequest = true;
        if(parent != null)
            parent.Invalidate_LayoutRequest_Internal();
    }

    /// <summary>
    /// Always requests a repaint from the engine, optionally delayed. children=true additionally
    /// sets ChildrenChanged and implies a layout request. For example, Invalidate(0, false, true)
    /// sets ChildrenChanged here and InvalidateRequest here and on every ancestor.
    /// </summary>
    public void Invalidate(int delayMs = 0, bool layout = false, bool children = false)
    {
        uiEngine.Invalidate(delayMs);

        if(children)
            LayoutState.ChildrenChanged = true;

        if(layout || children)
            Invalidate_LayoutRequest_Internal();
    }

    public void Invalidate_Layout()
    {
        Invalidate(0, true, false);
    }

    public void Invalidate_Children()
    {
        Invalidate(0, true, true);
    }

    /// <summary>
    /// Безопасный список дочерних объектов
    /// </summary>
    public bbSafeList_ths<uiObject> Children
    {
        get { return this.children; }
    }

    public uiObject Parent { get { return this.parent; } }

    public void Add(uiObject child)
    {
        // Adding a child that already belongs here returns without any work, so duplicates never
        // enter the list.
        if(child == null || child.parent == this)
            return;

        // Reparenting detaches first. RemoveInternal nulls the link before CloseInternal, so with
        // the base HasUIRoot the child's Close runs. InitializeInternal below then runs Initialize
        // again if the new parent is rooted, so a move between rooted trees gives Close followed
        // by Initialize.
        child.parent?.RemoveInternal(child);

        this.children.Add(child);
        child.parent = this;

        // Runs after the parent link is set, so HasUIRoot can reach the root through the new
        // parent. Objects in the subtree that are already initialized are skipped.
        child.InitializeInternal();

        // изменен список детей нужно пересчитать Layout
        Invalidate_Children();
    }

    public T Add<T>(string classes, uiStyle style, Action<T> configure) where T : uiObject
    {
        // Activator matches the (classes, style) constructor by argument values, so T needs such a
        // public constructor or this throws. configure runs after Add, so it sees an object that
        // is already attached and possibly already initialized.
        var o = (T)Activator.CreateInstance(typeof(T), new object[] { classes, style });
        this.Add(o);
        configure?.Invoke(o);
        return o;
    }

    public T Add<T>() where T : uiObject
        => Add<T>(null, null, null);

    public T Add<T>(string classes) where T : uiObject
        => Add<T>(classes, null, null);

    public T Add<T>(Action<T> configure) where T : uiObject
        => Add<T>(null, null, configure);

    public T Add<T>(string classes, Action<T> configure) where T : uiObject
        => Add<T>(classes, null, configure);

    public void Remove(uiObject child)
    {
        // Does nothing for null or for an object whose parent is someone else.
        if(child?.parent != this)
            return;

        this.RemoveInternal(child);
    }

    public void Remove()
    {
        // Detaches this object from its parent; at the top of a tree there is no parent and
        // nothing happens.
        this.parent?.RemoveInternal(this);
    }

    private void RemoveInternal(uiObject child)
    {
        this.children.Remove(child);
        // Setting IsFocused false clears engine focus only when it points at this child itself.
        child.IsFocused = false;
        // The link is cleared before CloseInternal so that HasUIRoot reports false for the child
        // and its subtree, which is what makes their Close run.
        child.parent = null;

        child.CloseInternal();

        // изменен список детей нужно пересчитать Layout
        this.Invalidate_Children();
    }

    public void Clear()
    {
        // Same per-child steps as RemoveInternal, but the list is emptied and layout invalidated
        // once at the end instead of once per child.
        this.children.ForEach(child =>
        {
            child.IsFocused = false;
            child.parent = null;
            child.CloseInternal();
        });

        this.children.Clear();

        this.Invalidate_Children();
    }

    public bool IsVisible
    {
        get { return isVisible; }
        set
        {
            if (isVisible != value)
            {
                isVisible = value;
                // A hidden object takes no space in the parent's layout pass, so visibility
                // changes go through Invalidate_Layout and not just a repaint.
                Invalidate_Layout(); // Changing visibility affects layout
            }
        }
    }

    public bool IsVisibleInHierarchy
    {
        get
        {
            if (!IsVisible) return false;
            // True only when this object and every ancestor up to the top are visible.
            return parent == null || parent.IsVisibleInHierarchy;
        }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            if (isEnabled != value)
            {
                isEnabled = value;
                // Visual change
                Invalidate(0, false, false);
            }
        }
    }

    public bool IsEnabledInHierarchy
    {
        get
        {
            if (!IsEnabled) return false;
            // As with visibility, one disabled ancestor disables the whole subtree here; the input
            // routers in this file do not consult this flag.
            return parent == null || parent.IsEnabledInHierarchy;
        }
    }

    public bool IsChildOf(uiObject obj)
    {
        if(obj == null)
            return false;

        // A node counts as its own child. IsChildFocused relies on this, so it is true when this
        // object itself holds focus.
        if(obj == this)
            return true;

        if(parent == null)
            return false;

        return parent.IsChildOf(obj);
    }

    public void ForEachChild(Action<uiObject> action)
    {
        // Depth-first pre-order over all descendants; this object itself is not passed to the
        // action.
        this.children.ForEach(child => { action(child); child.ForEachChild(action); });
    }

    public void ForEachParent(Action<uiObject> action)
    {
        // Visits the nearest ancestor first and ends at the top of the tree.
        if(Parent != null)
        {
            action(Parent);
            Parent.ForEachParent(action);
        }
    }

    public T GetFirstParentOfType<T>() where T : uiObject
    {
        // Starts from the parent, so this object is never returned even when it is itself a T.
        if(Parent == null)
            return null;

        if(Parent is T t)
            return t;

        return Parent.GetFirstParentOfType<T>();
    }

    public void SelectChildrenAt(SKPoint localPoint, List<uiObject> results, bool recursive = false)
    {
        // localPoint is in this object's local space. Adding the scroll offset gives content
        // space, where children are positioned, and each child's inverse matrix then maps into
        // that child's space. Children are tried last to first. With recursive set, a child's hits
        // are added before the child itself.
        SKPoint pt = new(localPoint.X + ScrollOffsetX, localPoint.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                uiObject child = this.children.Items[i];
                SKPoint pt_div = child.matrixInv.MapPoint(pt);

                if(recursive)
                    child.SelectChildrenAt(pt_div, results, recursive);

                if(child.Collide(pt_div))
                    results.Add(child);
            }
        }
        finally
        {
            // Unlock sits in finally so an exception in a child's Collide or recursive call does
            // not leave the list locked.
            this.children.Unlock();
        }
    }

    public uiObject FindByName(string name)
    {
        // The string comparison means FindByName(null) matches the first object whose Name was
        // never set, starting with this one.
        if(Name == name)
            return this;

        uiObject res = null;

        this.Children.ForEach(o =>
        {
            // ForEach cannot stop early, so after the first depth-first match the remaining
            // children are still visited but skipped by this guard.
            if(res != null) return;
            res = o.FindByName(name);
        });

        return res;
    }

    public T FindByName<T>(string name) where T : uiObject
    {
        uiObject res = FindByName(name);
        if(res == null)
            return null;

        if(res is T t)
            return t;

        // Separates "not found", which returns null, from "found but of another type", which
        // throws.
        throw new Exception("suiObject.FindByName<T> : wrong type T !");
    }

    #endregion

    #region Styles

    public uiStyle Style
    {
        get
        {
            if(this.style != null)
                return this.style;

            // Objects built without a style share uiStyle.Default, so theme lookups and parsing
            // use the default theme.
            return uiStyle.Default;
        }
    }

    public uiTheme Theme
    {
        get { return this.Style.Theme; }
    }

    public virtual uiFont GetCurrentFont()
    {
        // Passed by ParseThickness and ParseValue to the theme parser as context; subclasses that
        // have a font override this.
        return null;
    }

    public uiThickness ParseThickness(string value)
    {
        return this.Style.Theme.ParseThickness(value, 0, GetCurrentFont());
    }

    public SKColor ParseColor(string value)
    {
        return this.Style.Theme.ParseColor(value, new SKColor());
    }

    public float ParseValue(string value)
    {
        return this.Style.Theme.ParseValue(value, 0, GetCurrentFont());
    }

    #endregion

    #region Printing

    public void Print(SKCanvas c)
    {
        // The clip bounds act as the page area. Example: a clip width of 595 and Width.Size of
        // 1190 give scale 0.5 on both axes, so the aspect ratio is kept.
        SKRect clip = c.LocalClipBounds;

        // --- PREVIEW
        double scaleX = (double)clip.Width / (double)Width.Size;

        // 2. --- Setup Global Scaling Matrix ---
        // This scales the entire world (all children) to fit the page width
        SKMatrix scaleMatrix = SKMatrix.CreateScale((float)scaleX, (float)scaleX);

        // Translate to move the design's top-left to the page's top-left
        scaleMatrix.TransX = (float)(-scaleX * X);
        // Paint post-concats this object's own matrix onto scaleMatrix. This translation cancels
        // that object's position: with X = 100 and scale 0.5, local 0 maps to 0.5·100 − 50 = 0, so
        // the object's top-left lands at the page's top-left.
        scaleMatrix.TransY = (float)(-scaleX * Y);

        int count = 0;

        Paint(c, scaleMatrix, clip, ref count);
    }

    public void PrintToPdf(string filename)
    {
        // At 72 dpi one pixel equals one PDF point, so the A4 page comes out at about 595 by 842.
        float dpi = 72f;

        using(var stream = new SKFileWStream(filename))
        using(var document = SKDocument.CreatePdf(stream, dpi))
        {
            // --- PREVIEW
            int pageWidth = bbConvert.MMtoPXbyDPI(210, (double)dpi); // A4
            int pageHeight = bbConvert.MMtoPXbyDPI(297, (double)dpi); // A4

            // --- PRINT

            using(SKCanvas c = document.BeginPage(pageWidth, pageHeight))
            {
                // Only one page is produced and scaling fits the width alone, so content taller
                // than the scaled page height falls outside the page.
                Print(c);

                document.EndPage();
            }

            document.Close();
        }
    }

    #endregion

    #region Matrix

    public SKMatrix Matrix
    {
        get
        {
            return this.matrix;
        }
        set
        {
            this.matrix = value;
            // The inverse is recomputed on every assignment. Move, MoveTo, ScaleTo, X, Y, ScaleX
            // and ScaleY all assign through here, which keeps hit testing in step with painting.
            this.matrix.TryInvert(out this.matrixInv);
        }
    }

    public SKMatrix MatrixInv
    {
        get { return this.matrixInv; }
    }

    /// <summary>
    /// Content offset of this object's children. Paint shifts children by minus these values, and
    /// input routing and mapping add them, so ScrollOffsetY = 30 shows content starting 30 units
    /// further down.
    /// </summary>
    public float ScrollOffsetX { get; set; }
    public float ScrollOffsetY { get; set; }

    public void Move(float addx, float addy)
    {
        // PostConcat applies the translation after the existing transform, so the shift is in
        // parent units whatever the scale: with ScaleX 2, Move(10, 0) still moves the object 10
        // parent units.
        this.Matrix = this.Matrix.PostConcat(SKMatrix.CreateTranslation(addx, addy));
    }

    public void MoveTo(float X, float Y)
    {
        // Replaces only the translation entries; scale and any skew in the matrix are kept.
        SKMatrix res = this.Matrix;
        res.TransX = X;
        res.TransY = Y;
        this.Matrix = res;
    }

    public void MoveTo(SKRect rect)
    {
        // Switches to absolute layout and sets a constant size before positioning, so the
        // rectangle is taken literally rather than computed by the parent's layout manager.
        this.layoutBehavior.LayoutType = uiLayoutType.Absolute;
        SetSize(rect.Width, rect.Height);
        MoveTo(rect.Left, rect.Top);
    }

    public void ScaleTo(float koef)
    {
        // Overwrites both diagonal entries while keeping the translation, so scaling happens about
        // the object's local origin and its top-left stays at X, Y.
        SKMatrix res = this.Matrix;
        res.ScaleX = koef;
        res.ScaleY = koef;
        this.Matrix = res;
    }

    public void MoveTo(SKPoint vect)
    {
        this.MoveTo(vect.X, vect.Y);
    }

    public SKPoint MapScreenToLocal(SKPoint pt)
    {
        if(parent != null)
        {
            // Recursion maps the screen point into the parent's local space. Adding the parent's
            // scroll offset moves it into the parent's content space, where this object's matrix
            // is defined. Example: a parent at (100, 50) with no scale scrolled 30 in Y, and a
            // child at (10, 10): screen (120, 80) becomes parent (20, 30), then content (20, 60),
            // then child (10, 50).
            pt = parent.MapScreenToLocal(pt);
            pt.X += parent.ScrollOffsetX;
            pt.Y += parent.ScrollOffsetY;
        }

        return matrixInv.MapPoint(pt);
    }

    /// <summary>
    /// Map point from local object to parent coordinate system
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="parentTagret"></param>
    /// <returns></returns>
    public SKPoint MapLocalToParent(SKPoint pt, uiObject parentTagret = null)
    {
        // The matrix maps into the parent's content space, and subtracting the parent's scroll
        // gives the parent's visible local space. The walk stops when parent equals parentTagret,
        // so the result is in the target's local space. With a null target it climbs to the top. A
        // non-null target that is not an ancestor reaches the throw.
        pt = matrix.MapPoint(pt);

        if(parent != null)
        {
            pt.X -= parent.ScrollOffsetX;
            pt.Y -= parent.ScrollOffsetY;
        }

        if((parent == null) && (parentTagret == null))
            return pt;

        if(parent == parentTagret)
            return pt;

        if(parent != null)
            return parent.MapLocalToParent(pt, parentTagret);

        throw new Exception("bbSkiaApp2DObject.MapLocalToParent : parent not found !");
    }

    /// <summary>
    /// Map point from parent to local object
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="parentObject"></param>
    /// <returns></returns>
    public SKPoint MapParentToLocal(SKPoint pt, uiObject parentObject = null)
    {
        // Walks up until the direct parent is parentObject, or to the top when it is null. At the
        // uppermost level no scroll offset is added, so pt is taken as already in parentObject's
        // content space, or as a screen point when the target is null.
        if(parent != null && parent != parentObject)
        {
            pt = parent.MapParentToLocal(pt, parentObject);
            pt.X += parent.ScrollOffsetX;
            pt.Y += parent.ScrollOffsetY;
        }

        return matrixInv.MapPoint(pt);
    }

    #region Mapping size

    public float MapScreenToLocal(float size)
    {
        // absolute mapping
        SKPoint a0 = new(0, 0);
        SKPoint a1 = new(size, 0);

        SKPoint b0 = MapScreenToLocal(a0);
        SKPoint b1 = MapScreenToLocal(a1);

        return bbPointVect2D.VectSize(b0.X, b0.Y, b1.X, b1.Y);
    }

    public SKRect MapScreenToLocal(SKRect rect)
    {
        // absolute mapping
        SKPoint a0 = new(rect.Left, rect.Top);
        SKPoint a1 = new(rect.Right, rect.Bottom);

        SKPoint b0 = MapScreenToLocal(a0);
        SKPoint b1 = MapScreenToLocal(a1);

        return new SKRect(b0.X, b0.Y, b1.X, b1.Y);
    }

    public float MapParentToLocal(float size, uiObject parentObject = null)
    {
        // absolute mapping
        SKPoint a0 = new(0, 0);
        SKPoint a1 = new(size, 0);

        SKPoint b0 = MapParentToLocal(a0, parentObject);
        SKPoint b1 = MapParentToLocal(a1, parentObject);

        return bbPointVect2D.VectSize(b0.X, b0.Y, b1.X, b1.Y);
    }

    public float MapLocalToParent(float size, uiObject parentTarget = null)
    {
        // absolute mapping
        SKPoint a0 = new(0, 0);
        SKPoint a1 = new(size, 0);

        SKPoint b0 = MapLocalToParent(a0, parentTarget);
        SKPoint b1 = MapLocalToParent(a1, parentTarget);

        return bbPointVect2D.VectSize(b0.X, b0.Y, b1.X, b1.Y);
    }

    public SKRect MapLocalToParent(SKRect rect, uiObject parentTarget = null)
    {
        // absolute mapping
        SKPoint a0 = new(rect.Left, rect.Top);
        SKPoint a1 = new(rect.Right, rect.Bottom);

        SKPoint b0 = MapLocalToParent(a0, parentTarget);
        SKPoint b1 = MapLocalToParent(a1, parentTarget);

        return new SKRect(b0.X, b0.Y, b1.X, b1.Y);
    }

    public SKPoint MapLocalToScreen(SKPoint pt)
    {
        // "Screen" here is the space above the topmost ancestor, since MapLocalToParent climbs all
        // the way up when no target is given.
        return MapLocalToParent(pt);
    }

    public SKRect MapLocalToScreen(SKRect rect)
    {
        return MapLocalToParent(rect);
    }

    public float MapLocalToScreen(float size)
    {
        return MapLocalToParent(size);
    }

    public SKPoint MapScreenToContent(SKPoint pt)
    {
        // Adds this object's own scroll offset to its local point, giving the space its children
        // are positioned in.
        SKPoint local = MapScreenToLocal(pt);
        return new SKPoint(local.X + ScrollOffsetX, local.Y + ScrollOffsetY);
    }

    public SKPoint MapContentToScreen(SKPoint pt)
    {
        // Inverse of MapScreenToContent: removes this object's scroll before the usual climb to
        // the screen.
        SKPoint local = new(pt.X - ScrollOffsetX, pt.Y - ScrollOffsetY);

        return MapLocalToScreen(local);
    }

    public SKRect MapContentToScreen(SKRect rect)
    {
        // absolute mapping
        SKPoint a0 = new(rect.Left, rect.Top);
        SKPoint a1 = new(rect.Right, rect.Bottom);

        SKPoint b0 = MapContentToScreen(a0);
        SKPoint b1 = MapContentToScreen(a1);

        return new SKRect(b0.X, b0.Y, b1.X, b1.Y);
    }

    public SKRect MapScreenToContent(SKRect rect)
    {
        // absolute mapping
        SKPoint a0 = new(rect.Left, rect.Top);
        SKPoint a1 = new(rect.Right, rect.Bottom);

        SKPoint b0 = MapScreenToContent(a0);
        SKPoint b1 = MapScreenToContent(a1);

        return new SKRect(b0.X, b0.Y, b1.X, b1.Y);
    }

    #endregion

    public SKPoint MousePositionScreen
    {
        get { return uiEngine.Input.MousePosition; }
    }

    public SKPoint MousePositionLocal
    {
        get { return MapScreenToLocal(uiEngine.Input.MousePosition); }
    }

    public SKPoint MousePositionContent
    {
        get { return MapScreenToContent(uiEngine.Input.MousePosition); }
    }

    #endregion

    #region Focus

    public bool IsFocusable
    {
        get { return this.isFocusable; }
        set { this.isFocusable = value; }
    }

    public bool IsFocusSwitcher { get; set; }

    public bool IsFocusVisibilityLocked { get; set; }

    public bool IsFocused
    {
        // Focus is one engine-wide slot. Setting true takes it from whoever held it; setting false
        // clears it only when this object holds it, so unfocusing one control never takes focus
        // from another.
        get { return uiEngine.FocusedControl == this; }
        set
        {
            if(value)
                uiEngine.FocusedControl = this;
            else
            {
                if(uiEngine.FocusedControl == this)
                    uiEngine.FocusedControl = null;
            }
        }
    }

    public virtual bool IsKeyboardRequested
    {
        get { return false; }
    }

    public bool IsChildFocused
    {
        get
        {
            uiObject c = uiEngine.FocusedControl;
            // True when the focused control is this object or any descendant, because IsChildOf
            // counts the node itself.
            return c == null
                ? false
                : c.IsChildOf(this);
        }
    }

    public virtual SKRect GetFocusedRect()
    {
        // By default the whole client rectangle; subclasses can override this to report a smaller
        // region.
        return GetClientRect();
    }

    private void FindFocusables(List<uiObject> result)
    {
        // Depth-first in child order. A hidden or suspended child prunes its whole subtree, and a
        // focusable child is collected without descending, so focusables nested inside another
        // focusable are never reached. IsEnabled is not checked.
        this.children.ForEach(c =>
        {
            if(!c.IsVisible) return;
            if(c.isSuspended) return;

            if(c.isFocusable) result.Add(c);
            else
                c.FindFocusables(result);
        });
    }

    /// <summary>
    /// Call it only for root control !!!
    /// </summary>
    public bool FocusNextChild()
    {
        // Works only when something already has focus. If the focused control is not among this
        // tree's focusables, IndexOf returns -1 and focus goes to the first one. From the last one
        // it wraps: with three focusables and focus on index 2, i becomes -1 and index 0 receives
        // focus.
        if(IsSuspended)
            return false;
        if(!IsVisible)
            return false;

        uiObject fc = uiEngine.FocusedControl;
        if(fc == null)
            return false;

        List<uiObject> focs = new();
        FindFocusables(focs);

        if(focs.Count <= 0)
            return false;

        int i = focs.IndexOf(fc);

        if(i >= focs.Count - 1)
            i = -1;

        focs[i + 1].IsFocused = true;

        return true;
    }

    public virtual void FocusLost()
    {

    }

    public virtual void FocusGained()
    {

    }

    #endregion

    #region Suspending

    public bool IsSuspended
    {
        get { return this.isSuspended; }
        // Only code inside this assembly can suspend an object; the public surface can read the
        // flag but not set it.
        internal set { this.isSuspended = value; }
    }

    public bool IsDesignMode
    {
        get
        {
            if(this.isDesignMode) return true;
            // Inherited: true if this object or any ancestor has the flag set, so clearing it here
            // cannot cancel an ancestor's. The input routers check only the local field, but they
            // stop before visiting children, so a design-mode node still blocks its whole subtree.
            return (parent != null) && parent.IsDesignMode;
        }
        set { this.isDesignMode = value; }
    }

    #endregion

    #region Initialize/Close

    public virtual bool HasUIRoot
    {
        get
        {
            // In the base class the climb ends with false at the top of the chain, so a true
            // result can come only from an override somewhere up the chain.
            if(parent == null)
                return false;

            return parent.HasUIRoot;
        }
    }

    public bool IsInitialized { get { return this.isInitialized; } }

    /// <summary>
    /// Вызывается один раз для объекта когда он был создан и присоединен к корню UI (появился в HasUIRoot)
    /// </summary>
    public virtual void Initialize()
    {
    }

    protected void InitializeInternal()
    {
        // Children are initialized before this object's own Initialize, bottom-up. Only objects
        // that are not yet initialized and can reach a root run Initialize, so repeated calls are
        // harmless.
        Children.ForEach(child => { child.InitializeInternal(); });

        if(!isInitialized && HasUIRoot)
        {
            Initialize();
            // The flag is set only after Initialize returns, and CheckLocVersion then applies the
            // current localized texts, so bindings made inside Initialize receive their text at
            // once.
            isInitialized = true;

            CheckLocVersion();
        }
    }

    /// <summary>
    /// Вызывается один раз, когда объект отсоединяется от корня UI (перестал быть HasUIRoot)
    /// </summary>
    public virtual void Close()
    {
    }

    protected void CloseInternal()
    {
        // Top-down, the reverse of initialization: this object's Close runs before its children's.
        // Each child tests its own HasUIRoot, which is false once an ancestor has been detached.
        if(isInitialized && !HasUIRoot)
        {
            Close();
            isInitialized = false;
        }

        this.children.ForEach(obj => { obj.CloseInternal(); });
    }

    #endregion

    #region Layout

    public uiControlSize Width { get { return width; } }

    public uiControlSize Height { get { return height; } }

    protected virtual uiSizeRequestSnapshot GetWidthRequest()
        => new(width.Request.Min, width.Request.Value, width.Request.Max, width.Request.Mode);

    protected virtual uiSizeRequestSnapshot GetHeightRequest()
        => new(height.Request.Min, height.Request.Value, height.Request.Max, height.Request.Mode);

    public float X
    {
        // X and Y are the translation part of Matrix and are written back through the setter so
        // the inverse is refreshed.
        get { return this.Matrix.TransX; }
        set
        {
            SKMatrix res = this.Matrix;
            res.TransX = value;
            this.Matrix = res;
        }
    }

    public float Y
    {
        get { return this.Matrix.TransY; }
        set
        {
            SKMatrix res = this.Matrix;
            res.TransY = value;
            this.Matrix = res;
        }
    }

    public float ScaleX
    {
        // Scale is also a layout factor. Measure and Place divide incoming sizes by it, and
        // MeasureFinalize multiplies the measured size back, so the parent sees the scaled
        // footprint.
        get { return this.Matrix.ScaleX; }
        set
        {
            SKMatrix res = this.Matrix;
            res.ScaleX = value;
            this.Matrix = res;
        }
    }

    public float ScaleY
    {
        get { return this.Matrix.ScaleY; }
        set
        {
            SKMatrix res = this.Matrix;
            res.ScaleY = value;
            this.Matrix = res;
        }
    }

    public uiThickness Margin
    {
        get { return this.margin; }
        // The setter only stores the value; layout is not invalidated here.
        set { this.margin = value; }
    }

    public uiThickness Padding
    {
        get { return this.padding; }
        set { this.padding = value; }
    }

    public float HSpacing { get; set; }

    public float VSpacing { get; set; }

    public uiLayoutBehavior LayoutBehavior
    {
        get { return this.layoutBehavior; }
    }

    public uiLayoutSettings LayoutSettings { get { return layoutSettings; } }

    public SKRect GetMarginRect()
    {
        // Grows the client rectangle outward by the margins in local coordinates: size 100×40 with
        // a margin of 5 on each side gives (-5, -5, 105, 45).
        return new SKRect(0 - Margin.Left, 0 - Margin.Top, Width.Size + Margin.Right, Height.Size + Margin.Bottom);
    }

    public SKRect GetClientRect()
    {
        return new SKRect(0, 0, this.Width.Size, this.Height.Size);
    }

    public SKRect GetPaddingRect()
    {
        // The inner area left after padding; PaintChildren clips to it when IsClipChildren is set.
        // Width 100 with padding 10 on both sides spans 10 to 90.
        return new SKRect(Padding.Left, Padding.Top, this.Width.Size - Padding.Right, this.Height.Size - Padding.Bottom);
    }

    public SKRect GetScreenRect()
    {
        // Maps the viewport corners into this object's local space. The result is the visible
        // screen area expressed in local coordinates, not this object's own on-screen rectangle.
        SKRect viewInfo = uiEngine.ViewInfo_ths;

        SKPoint lt = MapScreenToLocal(new SKPoint(0, 0));
        SKPoint rb = MapScreenToLocal(new SKPoint(viewInfo.Width, viewInfo.Height));

        return new SKRect(lt.X, lt.Y, rb.X, rb.Y);
    }

    public void SetSize(uiSizeMode widthMode, uiSizeMode heightMode)
    {
        // Only the modes change; any Min, Value or Max set earlier stays and still takes part in
        // clamping.
        this.width.Request.Mode = widthMode;
        this.height.Request.Mode = heightMode;
    }

    public void SetSize(uiSizeMode widthMode, float minWidth, uiSizeMode heightMode)
    {
        this.width.Request.Mode = widthMode;
        this.width.Request.Min = minWidth;
        this.height.Request.Mode = heightMode;
    }

    public void SetSize(uiSizeMode widthMode, uiSizeMode heightMode, float minHeight)
    {
        this.width.Request.Mode = widthMode;
        this.height.Request.Mode = heightMode;
        this.height.Request.Min = minHeight;
    }

    public void SetSize(float constWidth, uiSizeMode heightMode)
    {
        // Unlike SetSize(float, float), this sets the width through SetConstant with 16 and
        // float.MaxValue alongside the value.
        this.width.Request.SetConstant(constWidth, 16f, float.MaxValue);
        this.height.Request.Mode = heightMode;
    }

    public void SetSize(uiSizeMode widthMode, float constHeight)
    {
        this.width.Request.Mode = widthMode;
        this.height.Request.SetConstant(constHeight, 16f, float.MaxValue);
    }

    public void SetSize(uiSizeMode widthMode, float minWidth, uiSizeMode heightMode, float minHeight)
    {
        this.width.Request.Mode = widthMode;
        this.width.Request.Min = minWidth;
        this.height.Request.Mode = heightMode;
        this.height.Request.Min = minHeight;
    }

    /// <summary>
    /// Устанавливает для объекта фиксированный размер
    /// </summary>
    public void SetSize(float constWidth, float constHeight)
    {
        // Min and Max are left as they were, so MeasureFinalize still clamps the constant: Value
        // 300 with Max 200 measures as 200.
        this.width.Request.Mode = uiSizeMode.Constant;
        this.width.Request.Value = constWidth;
        this.height.Request.Mode = uiSizeMode.Constant;
        this.height.Request.Value = constHeight;
    }

    public void SetMinWidth(float minWidth, bool addPaddingWidth = true)
    {
        // By default the current horizontal padding is added, so the minimum describes the content
        // area: min 100 with padding 8 + 8 stores 116. A later padding change does not update it.
        if(addPaddingWidth)
            this.width.Request.Min = minWidth + this.padding.Width;
        else
            this.width.Request.Min = minWidth;
    }

    public void SetMaxWidth(float maxWidth, bool subPaddingWidth = true)
    {
        // By default the current horizontal padding is subtracted: max 200 with padding 8 + 8
        // stores 184.
        if(subPaddingWidth)
            this.width.Request.Max = maxWidth - this.padding.Width;
        else
            this.width.Request.Max = maxWidth;
    }

    public void SetMaxHeight(float maxHeight, bool subPaddingHeight = true)
    {
        if(subPaddingHeight)
            this.height.Request.Max = maxHeight - this.padding.Height;
        else
            this.height.Request.Max = maxHeight;
    }

    public void SetMinHeight(float minHeight, bool addPaddingHeight = true)
    {
        if(addPaddingHeight)
            this.height.Request.Min = minHeight + this.padding.Height;
        else
            this.height.Request.Min = minHeight;
    }

    public uiLayoutManager LayoutManager
    {
        get { return this.layoutManager; }
        set { this.layoutManager = value; }
    }

    /// <summary>
    /// Here we can override Width/Height requests, when Measure called
    /// </summary>
    protected virtual void BeforeMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight) { }

    protected virtual uiMeasureResult LayoutMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
    {
        // The layout manager measures the children against constraints that already exclude this
        // object's padding; the calling Measure branch adds the padding back.
        return LayoutManager.Measure(this, null, LayoutSettings, availableWidth, availableHeight);
    }

    protected virtual void LayoutApply(float offsetX, float offsetY, float width, float height)
    {
        // Returns early when LayoutState reports this exact rectangle as already applied.
        // Otherwise the manager places the children, the state records the rectangle and the
        // result, and ScrollsValidate runs last so clamping sees the content size just recorded.
        if(LayoutState.IsUpToDate(offsetX, offsetY, width, height))
            return;

        // ALWAYS Apply layout to children
        uiMeasureResult result = LayoutManager.Apply(this, null, LayoutSettings, offsetX, offsetY, width, height);

        LayoutState.Update(offsetX, offsetY, width, height, result);

        // Adjust scroll offsets if content is smaller than viewport
        ScrollsValidate();
    }

    /// <summary>
    /// Applies Min-Max limits and ScaleX/ScaleY scaling to Measure results
    /// </summary>
    protected uiMeasureResult MeasureFinalize(uiMeasureResult result)
    {
        // Each bound is clamped min first, then max, so Max wins when Min exceeds it: Min 50, Max
        // 30 and a width of 10 become 50, then 30. Clamping uses unscaled units, and scaling comes
        // after it.
        uiSizeRequestSnapshot wReq = GetWidthRequest();
        uiSizeRequestSnapshot hReq = GetHeightRequest();

        if(result.Size.Width < wReq.Min) result.Size.Width = wReq.Min;
        if(result.Size.Width > wReq.Max) result.Size.Width = wReq.Max;

        if(result.Size.Height < hReq.Min) result.Size.Height = hReq.Min;
        if(result.Size.Height > hReq.Max) result.Size.Height = hReq.Max;

        // Apply visual scaling to the final measured size
        result.Size.Width *= ScaleX;
        result.Size.Height *= ScaleY;

        // The stored result is the scaled size that the parent receives.
        LayoutState.LastMeasureResult = result;

        return result;
    }

    /// <summary>
    /// Main Measure method. Here we calculate (Width, Height) based on available size and child constraints
    /// Called by Parent before Paint. Called not from engine, so we can call it multiple times per control, multiple times per layout ...
    /// </summary>
    public virtual uiMeasureResult Measure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
    {
        // Reverse visual scaling from available bounds
        availableWidth.Value /= ScaleX;
        // Together with the line above, this converts the parent's space into local units: 200
        // available with ScaleX 2 becomes 100, and MeasureFinalize multiplies the result back by
        // 2.
        availableHeight.Value /= ScaleY;

        uiSizeRequestSnapshot wRequest = GetWidthRequest();
        uiSizeRequestSnapshot hRequest = GetHeightRequest();

        uiSizeMode wMode = wRequest.Mode;
        uiSizeMode hMode = hRequest.Mode;

        // correct parent sizes with request limits
        if(availableWidth.Value > wRequest.Max) availableWidth.Value = wRequest.Max;
        // Here the max is applied first and the min second, so Min wins on conflict, the reverse
        // of the order in MeasureFinalize.
        if(availableWidth.Value < wRequest.Min) availableWidth.Value = wRequest.Min;

        if(availableHeight.Value > hRequest.Max) availableHeight.Value = hRequest.Max;
        if(availableHeight.Value < hRequest.Min) availableHeight.Value = hRequest.Min;

        // Overrides may change the requests here. The snapshots and modes are read again below, so
        // such changes take effect in this Measure.
        BeforeMeasure(availableWidth, availableHeight);

        wRequest = GetWidthRequest();
        hRequest = GetHeightRequest();
        wMode = wRequest.Mode;
        hMode = hRequest.Mode;

        // variants :
        if(wMode == uiSizeMode.Constant && hMode == uiSizeMode.Constant) // width=,height=
        {
            // Constant takes Value, Fit takes the clamped available space, Content measures the
            // children and adds padding, and ContentOrFit does the same but caps at the available
            // space. The constraint flag passed to LayoutMeasure is true only on an axis in
            // Content mode.
            return MeasureFinalize(new SKSize(wRequest.Value, hRequest.Value));
        }

        if(wMode == uiSizeMode.Constant && (hMode == uiSizeMode.Fit)) // width=,height=fit
        {
            // Pairs made only of Constant and Fit never call LayoutMeasure, so children are not
            // measured at all.
            return MeasureFinalize(new SKSize(wRequest.Value, availableHeight.Value));
        }

        if(wMode == uiSizeMode.Fit && hMode == uiSizeMode.Constant) // width=fit,height=
        {
            return MeasureFinalize(new SKSize(availableWidth.Value, hRequest.Value));
        }

        if(wMode == uiSizeMode.Fit && (hMode == uiSizeMode.Fit)) // width=fit,height=fit
        {
            return MeasureFinalize(new SKSize(availableWidth.Value, availableHeight.Value));
        }

        if(wMode == uiSizeMode.Constant && hMode == uiSizeMode.Content) // width=,height=content
        {
            // A constant width is given to the children minus padding: Value 200 with padding 10 +
            // 10 leaves 180. The result keeps 200 and takes the children's height plus vertical
            // padding.
            float parentW = wRequest.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, true));
            uiMeasureResult result = new(
                wRequest.Value,
                m.Height + Padding.Height,
                m.BaselineOffset);

            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Constant && hMode == uiSizeMode.ContentOrFit) // width=,height=content or fit
        {
            float parentW = wRequest.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                wRequest.Value,
                m.Height + Padding.Height,
                m.BaselineOffset);

            // ContentOrFit caps at the available height: content needing 500 with 300 available
            // yields 300. MeasureFinalize may still raise it again to the height Min.
            if(result.Size.Height > availableHeight.Value) result.Size.Height = availableHeight.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Content && hMode == uiSizeMode.Constant) // width=content,height=
        {
            // Content width measures the children against the available width minus padding and
            // reports their width plus padding: 400 available with padding 10 + 10 gives the
            // children 380, and 250 measured yields 270.
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = hRequest.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, true), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                hRequest.Value,
                m.BaselineOffset);

            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Content && hMode == uiSizeMode.Content) // width=content,height=content
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            // The only pairing where both axes are driven purely by the children; neither axis is
            // capped to the available space, apart from the Min/Max clamp in MeasureFinalize.
            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, true), new uiSizeConstraint(parentH, true));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                m.Height + Padding.Height,
                m.BaselineOffset);

            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Content && hMode == uiSizeMode.Fit) // width=content,height=fit
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, true), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                availableHeight.Value,
                m.BaselineOffset);

            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Content && hMode == uiSizeMode.ContentOrFit) // width=content,height=content or fit
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, true), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                m.Height + Padding.Height,
                m.BaselineOffset);

            if(result.Size.Height > availableHeight.Value) result.Size.Height = availableHeight.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Fit && hMode == uiSizeMode.Content) // width=fit,height=content
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            // Fit width reports the whole available width while the children are measured against
            // it minus padding; the height follows the content.
            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, true));
            uiMeasureResult result = new(
                availableWidth.Value,
                m.Height + Padding.Height,
                m.BaselineOffset);

            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.Fit && hMode == uiSizeMode.ContentOrFit) // width=fit,height=content or fit
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                availableWidth.Value,
                m.Height + Padding.Height,
                m.BaselineOffset);

            if(result.Size.Height > availableHeight.Value) result.Size.Height = availableHeight.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.ContentOrFit && hMode == uiSizeMode.Constant) // width=content or fit,height=
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = hRequest.Value - Padding.Height;

            // With a constant height the children get that height minus padding; the width follows
            // the content but is capped at the available width.
            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                hRequest.Value,
                m.BaselineOffset);

            if(result.Size.Width > availableWidth.Value) result.Size.Width = availableWidth.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.ContentOrFit && hMode == uiSizeMode.Content) // width=content or fit,height=content
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, true));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                m.Height + Padding.Height,
                m.BaselineOffset);

            if(result.Size.Width > availableWidth.Value) result.Size.Width = availableWidth.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.ContentOrFit && hMode == uiSizeMode.Fit) // width=content or fit,height=fit
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                availableHeight.Value,
                m.BaselineOffset);

            if(result.Size.Width > availableWidth.Value) result.Size.Width = availableWidth.Value;
            return MeasureFinalize(result);
        }

        if(wMode == uiSizeMode.ContentOrFit && hMode == uiSizeMode.ContentOrFit) // width=content or fit, height=content or fit
        {
            float parentW = availableWidth.Value - Padding.Width;
            float parentH = availableHeight.Value - Padding.Height;

            uiMeasureResult m = LayoutMeasure(new uiSizeConstraint(parentW, false), new uiSizeConstraint(parentH, false));
            uiMeasureResult result = new(
                m.Width + Padding.Width,
                m.Height + Padding.Height,
                m.BaselineOffset);

            // Both axes are capped: content of 900×700 in a 600×400 space reports 600×400.
            if(result.Size.Width > availableWidth.Value) result.Size.Width = availableWidth.Value;
            if(result.Size.Height > availableHeight.Value) result.Size.Height = availableHeight.Value;
            return MeasureFinalize(result);
        }

        // All sixteen pairings of Constant, Fit, Content and ContentOrFit are handled above, so
        // this is reached only for some other uiSizeMode value.
        throw new Exception("suiControl.Measure : Unexpected layout variant ! Width : " + wRequest.Mode.ToString() + " Height : " + hRequest.Mode.ToString());
    }

    public virtual void UpdateLayout()
    {
        // Lays the children out inside the padding rectangle using the Size that Place stored
        // last.
        LayoutApply(
            Padding.Left,
            Padding.Top,
            this.Width.Size - Padding.Width,
            this.Height.Size - Padding.Height);
    }

    internal virtual void Place(float left, float top, float width, float height)
    {
        // Reverse visual scaling to platter assigned size
        width /= ScaleX;
        // The parent assigns the rectangle in its own units, so the size is divided by scale
        // first. The position is used as is, because translation lives in parent units.
        height /= ScaleY;

        MoveTo(left, top);

        var wReq = GetWidthRequest();
        var hReq = GetHeightRequest();

        if(width > wReq.Max) width = wReq.Max;
        // Max first, then Min, so Min wins on conflict. Example: width 300 at ScaleX 1.5 becomes
        // 200 local, and Max 180 stores 180; on screen that occupies 270.
        if(width < wReq.Min) width = wReq.Min;

        if(height > hReq.Max) height = hReq.Max;
        if(height < hReq.Min) height = hReq.Min;

        this.Width.Size = width;
        this.Height.Size = height;

        // Placing a node immediately lays out its children, so Place recurses down the subtree
        // through the layout manager.
        UpdateLayout();
    }

    internal void Place(SKRect rect)
    {
        this.Place(rect.Left, rect.Top, rect.Width, rect.Height);
    }

    #endregion

    #region animation

    public virtual void Animate(uiAnimationContext ac)
    {

    }

    internal void AnimateInternal(uiAnimationContext ac)
    {
        // Only suspension stops animation; hidden objects still run scroll momentum and Animate,
        // and so do their children.
        if(isSuspended)
            return;

        // Momentum runs before the Animate hook, so Animate sees this frame's scroll offsets.
        ScrollsAnimate(ac.SecDelta);

        Animate(ac);

        Children.ForEach(child =>
        {
            child.AnimateInternal(ac);
        });
    }

    #endregion

    #region ToolTip

    public virtual uiToolTipManager ToolTipManager
    {
        get
        {
            // Every object shares the root's manager by default.
            return uiEngine.Root.ToolTipManager;
        }
    }

    public virtual string GetToolTip(SKPoint localPoint)
    {
        // The base ignores the point and returns the fixed ToolTip, with an empty string mapped to
        // null.
        if(!string.IsNullOrEmpty(ToolTip))
            return ToolTip;

        return null;
    }

    #endregion

    #region Scroll

    /// <summary>
    /// Content size comes from the last layout and the view size from Size minus padding; all
    /// scroll limits derive from these four values.
    /// </summary>
    public virtual float ScrollContentWidth => LayoutState.ContentMeasureResult.Width;

    public virtual float ScrollContentHeight => LayoutState.ContentMeasureResult.Height;

    public virtual float ScrollViewWidth => Width.Size - Padding.Width;

    public virtual float ScrollViewHeight => Height.Size - Padding.Height;

    /// <summary>
    /// Both bar rectangles default to the whole client area; subclasses can override them to place
    /// the bars elsewhere.
    /// </summary>
    public virtual SKRect ScrollVBarRect => new(0, 0, Width.Size, Height.Size);

    public virtual SKRect ScrollHBarRect => new(0, 0, Width.Size, Height.Size);

    public bool IsVScrollEnabled
    {
        get => isVScrollEnabled;
        set { isVScrollEnabled = value; Invalidate_Layout(); }
    }

    public bool IsHScrollEnabled
    {
        get => isHScrollEnabled;
        set { isHScrollEnabled = value; Invalidate_Layout(); }
    }

    public bool IsScrollEnabled
    {
        get { return IsVScrollEnabled || IsHScrollEnabled; }
    }

    /// <summary>
    /// The half-pixel tolerance keeps a bar from appearing for rounding noise. ScrollsValidate and
    /// the move methods compare strictly, so content that overflows by less than 0.5 can still
    /// scroll without a bar.
    /// </summary>
    public bool NeedsVScroll => IsVScrollEnabled && ScrollContentHeight > ScrollViewHeight + 0.5f;
    public bool NeedsHScroll => IsHScrollEnabled && ScrollContentWidth > ScrollViewWidth + 0.5f;

    protected void ScrollsPaint(SKCanvas canvas)
    {
        // --- V-SCROLL
        if(NeedsVScroll)
        {
            // The bar type comes from the theme and is created on first need; when the bar is no
            // longer needed the instance is dropped, along with any drag state it held.
            if(vScroll == null)
                vScroll = (uiVScrollBar)Activator.CreateInstance(Theme.ScrollBarVType);

            vScroll.Paint(this, canvas);
        }
        else
            vScroll = null;

        // --- H-SCROLL
        if(NeedsHScroll)
        {
            if(hScroll == null)
                hScroll = (uiHScrollBar)Activator.CreateInstance(Theme.ScrollBarHType);

            hScroll.Paint(this, canvas);
        }
        else
            hScroll = null;
    }

    /// <summary>
    /// Keeps the offsets within 0 to content minus view: content 1000 with view 400 allows at most
    /// 600, so an offset of 750 becomes 600. A disabled axis, or content that fits, is reset to 0.
    /// </summary>
    protected void ScrollsValidate()
    {
        // --- V-Scroll
        if(IsVScrollEnabled && ScrollContentHeight > ScrollViewHeight)
        {
            float maxScroll = ScrollContentHeight - ScrollViewHeight;
            ScrollOffsetY = Math.Clamp(ScrollOffsetY, 0, maxScroll);
        }
        else
            ScrollOffsetY = 0;

        // --- H-Scroll
        if(IsHScrollEnabled && ScrollContentWidth > ScrollViewWidth)
        {
            float maxScroll = ScrollContentWidth - ScrollViewWidth;
            ScrollOffsetX = Math.Clamp(ScrollOffsetX, 0, maxScroll);
        }
        else
            ScrollOffsetX = 0;
    }

    protected bool ScrollVMove(float add)
    {
        // Returns true only when the offset actually changed. Hitting a boundary returns false,
        // which lets the wheel fall through to other axes or parents and stops momentum.
        if(!IsVScrollEnabled || ScrollContentHeight <= ScrollViewHeight)
            return false;

        float oldScroll = ScrollOffsetY;

        float maxScroll = ScrollContentHeight - ScrollViewHeight;
        ScrollOffsetY = Math.Clamp(ScrollOffsetY + add, 0, maxScroll);

        return ScrollOffsetY != oldScroll;
    }

    protected bool ScrollHMove(float add)
    {
        if(!IsHScrollEnabled || ScrollContentWidth <= ScrollViewWidth)
            return false;

        float oldScroll = ScrollOffsetX;

        float maxScroll = ScrollContentWidth - ScrollViewWidth;
        ScrollOffsetX = Math.Clamp(ScrollOffsetX + add, 0, maxScroll);

        return ScrollOffsetX != oldScroll;
    }

    protected bool ScrollsMouseWheel(int delta)
    {
        if(!IsScrollEnabled)
            return false;

        // A positive delta moves towards the start: delta 1 with a wheel speed of 40 adds -40.
        // Vertical is tried first; horizontal scrolls only when vertical did not move, for example
        // when it is disabled or already at its limit.
        if(ScrollVMove(-delta * Theme.ScrollWheelSpeed))
            return true;

        if(ScrollHMove(-delta * Theme.ScrollWheelSpeed))
            return true;

        return false;
    }

    protected void ScrollsResetVelocity()
    {
        scrollVelocityX = 0;
        scrollVelocityY = 0;
    }

    protected bool ScrollsClick(SKPoint position)
    {
        if(!IsScrollEnabled)
            return false;

        // We only check the scroll bars if the scroll is dragging or they are displayed.
        if(vScroll?.MouseClick(this, position) == true)
            return true;

        if(hScroll?.MouseClick(this, position) == true)
            return true;

        return false;
    }

    /// <summary>
    /// Scroll bars get the first chance. Otherwise dragging pans the content with the pointer:
    /// dragging down by 30 lowers ScrollOffsetY by 30. Moves that come from the wheel do not pan.
    /// Both axes are attempted, without short-circuiting.
    /// </summary>
    protected bool ScrollsMove(uiEvent_Move evt)
    {
        if(!IsScrollEnabled)
            return false;

        if(vScroll?.MouseMove(this, evt) == true)
            return true;

        if(hScroll?.MouseMove(this, evt) == true)
            return true;

        if(evt.Source == uiMotionSource.Wheel)
            return false;

        float scrollAddX = evt.EndPosition.X - evt.StartPosition.X;
        float scrollAddY = (evt.EndPosition.Y - evt.StartPosition.Y);

        bool moved = false;
        if(ScrollVMove(-scrollAddY)) moved = true;
        if(ScrollHMove(-scrollAddX)) moved = true;
        return moved;
    }

    /// <summary>
    /// Calculates flick velocity.
    /// </summary>
    protected bool ScrollsRelease(uiEvent_MoveRelease evt)
    {
        // Ends drag and flick tracking. A release that ends a bar drag only clears the bars and
        // reports false, so no momentum starts.
        if(!IsScrollEnabled)
            return false;

        // If the scroll bar was being dragged, clear its state and exit.
        if(vScroll?.IsDragging == true || hScroll?.IsDragging == true)
        {
            vScroll?.MouseRelease();
            hScroll?.MouseRelease();

            return false;
        }

        vScroll?.MouseRelease();
        hScroll?.MouseRelease();

        // 1. Calculate Velocity (Pixels per Second)
        // Convert millisecond delta to seconds for friction math
        float secDelta = evt.MsDelta / 1000.0f;
        if(secDelta <= 0) secDelta = 0.016f; // Fallback to 60fps if delta is 0

        float distanceX = evt.EndPosition.X - evt.StartPosition.X;
        float distanceY = evt.EndPosition.Y - evt.StartPosition.Y;

        // Example: a 120-pixel drag over an MsDelta of 60 gives 0.06 s and 2000 px/s. It is stored
        // negated, as the content moves against the finger, and momentum counts as started only
        // above Theme.ScrollMinVelocity.
        float velocityX = distanceX / secDelta;
        float velocityY = distanceY / secDelta;

        scrollVelocityX = -velocityX;
        scrollVelocityY = -velocityY;

        return Math.Abs(scrollVelocityX) > Theme.ScrollMinVelocity || Math.Abs(scrollVelocityY) > Theme.ScrollMinVelocity;
    }

    public virtual void OnScrollAction(uiScrollAction action, float delta, bool isHorizontal)
    {
        // The base ignores the action kind and applies delta directly to the chosen axis, clamped
        // like any other move.
        if(isHorizontal)
            ScrollHMove(delta);
        else
            ScrollVMove(delta);
    }

    protected void ScrollsAnimate(float deltaTime)
    {
        // Runs once per animation frame. Distance is velocity times deltaTime, and friction
        // multiplies the velocity once per call, not scaled by time. Example: velocity -2000 with
        // deltaTime 0.016 moves -32; if ScrollFriction were 0.95 the next frame would use -1900.
        // Momentum stops below the minimum speed or when neither axis moved.
        if(!IsScrollEnabled)
        {
            scrollVelocityX = 0;
            scrollVelocityY = 0;
            return;
        }

        // 1. If velocity is zero, nothing is happening
        if(Math.Abs(scrollVelocityX) < Theme.ScrollMinVelocity && Math.Abs(scrollVelocityY) < Theme.ScrollMinVelocity)
        {
            scrollVelocityX = 0;
            scrollVelocityY = 0;

            return;
        }

        bool movedThisFrame = false;

        // 2. Apply Momentum to Offset
        // deltaTime * velocity gives the distance for this specific frame
        if(ScrollHMove(scrollVelocityX * deltaTime))
            movedThisFrame = true;

        if(ScrollVMove(scrollVelocityY * deltaTime))
            movedThisFrame = true;

        // 3. Apply Friction (Exponential Decay)
        // We do this every frame the momentum is active
        scrollVelocityX *= Theme.ScrollFriction;
        scrollVelocityY *= Theme.ScrollFriction;

        // 4. Reset if we hit a boundary
        if(!movedThisFrame)
        {
            scrollVelocityX = 0;
            scrollVelocityY = 0;
        }

        // Force repaint to show the progress if momentum is still active
        if(movedThisFrame)
            Invalidate();
    }

    #endregion

    #region Paint

    /// <summary>
    /// Static, so one setting applies to clipping in every object.
    /// </summary>
    public static bool IsAntialiasClip { get; set; } = true;

    public bool IsClipChildren { get; set; }

    /// <summary>
    /// When set, it replaces ColorBackground entirely, and it receives Rounding itself.
    /// </summary>
    public uiFill Fill { get; set; }
    public float Rounding { get; set; }
    public float BorderWidth { get; set; }
    public float BorderDash { get; set; }

    protected virtual void PaintBackground(SKCanvas c)
    {
        // Painted before PaintClip, in local coordinates; Fill returns early, so it takes
        // precedence over the solid colour.
        var rect = this.GetClientRect();

        if(Fill != null)
        {
            Fill.Paint(c, rect, Rounding);
            return;
        }

        if(ColorBackground == SKColors.Transparent)
            return;

        using(var p = new SKPaint())
        {
            p.IsAntialias = true;
            p.Color = ColorBackground;
            p.IsStroke = false;

            if(Rounding > 0)
                using(var rr = RoundRect(rect)) c.DrawRoundRect(rr, p);
            else
                c.DrawRect(rect, p);
        }
    }

    protected virtual void PaintBorder(SKCanvas c)
    {
        if(ColorBorder == SKColors.Transparent)
            return;

        var rect = this.GetClientRect();
        // The stroke is centred on the path, so the rectangle is inset by half its width to keep
        // the line inside the client area: width 4 insets by 2 and the line covers 0 to 4.
        float halfStroke = BorderWidth / 2f;
        rect.Left += halfStroke; rect.Top += halfStroke; rect.Right -= halfStroke; rect.Bottom -= halfStroke;

        using(var p = new SKPaint())
        {
            p.IsAntialias = true;
            p.Color = ColorBorder;
            p.StrokeWidth = BorderWidth;
            p.IsStroke = true;
            // The dash pattern is on = BorderDash and off = BorderDashGap, or two thirds of the dash
            // when no gap is set; BorderDash = 6 gives 6 drawn and 4 blank. When BorderDash is 0 or
            // less the effect is null and the line is solid.
            using(var dashEffect = this.BorderDash > 0 ? SKPathEffect.CreateDash(new float[] { BorderDash, BorderDashGap > 0 ? BorderDashGap : BorderDash * 2 / 3 }, 0) : null)
            {
                p.PathEffect = dashEffect;

                if(Rounding > 0)
                    using(var rr = RoundRect(rect)) c.DrawRoundRect(rr, p);
                else if(Borders == uiBorderFlags.all)
                    c.DrawRect(rect, p);
                else // Selective Borders
                {
                    // Square caps extend each line by half the stroke, so separately drawn sides
                    // meet cleanly at the corners.
                    p.StrokeCap = SKStrokeCap.Square;

                    if((Borders & uiBorderFlags.left) != 0) c.DrawLine(rect.Left, rect.Top, rect.Left, rect.Bottom, p);
                    if((Borders & uiBorderFlags.top) != 0) c.DrawLine(rect.Left, rect.Top, rect.Right, rect.Top, p);
                    if((Borders & uiBorderFlags.right) != 0) c.DrawLine(rect.Right, rect.Top, rect.Right, rect.Bottom, p);
                    if((Borders & uiBorderFlags.bottom) != 0) c.DrawLine(rect.Left, rect.Bottom, rect.Right, rect.Bottom, p);
                }
            }
        }
    }

    protected virtual void PaintClip(SKCanvas c)
    {
        // The clip stays in force for the rest of the first save scope in Paint, which covers
        // PrePaint, children, PostPaint and the scroll bars. The border is drawn in a separate
        // scope and is not cut by it.
        if(!IsClip) return;

        if(Rounding > 0)
        {
            var rr = RoundRect(this.GetClientRect());
            c.ClipRoundRect(rr, SKClipOperation.Intersect, IsAntialiasClip);
        }
        else
            c.ClipRect(GetClientRect(), SKClipOperation.Intersect, IsAntialiasClip);
    }

    /// <summary>
    /// Call base.BeginPaint before your paint functions !!!
    /// </summary>
    protected virtual void BeginPaint(SKCanvas c)
    {
        // The background is painted before the clip is set, so it is bounded by its own shape
        // rather than by the clip.
        PaintBackground(c);
        PaintClip(c);
    }

    protected virtual void PrePaint(SKCanvas c)
    {

    }

    protected virtual void PaintChildren(SKCanvas c, SKMatrix currentMatrix, SKRect screenClipRect)
    {
        // Adds a non-antialiased clip to the padding rectangle inside its own save and restore, on
        // top of any IsClip clip already set.
        if(IsClipChildren)
        {
            using(new SKAutoCanvasRestore(c, true))
            {
                c.ClipRect(GetPaddingRect(), SKClipOperation.Intersect, false);

                this.Children.ForEach(o =>
                {
                    int count = 0;
                    o.Paint(c, currentMatrix, screenClipRect, ref count);
                });
            }
        }
        else
        {
            this.Children.ForEach(o =>
            {
                int count = 0;
                o.Paint(c, currentMatrix, screenClipRect, ref count);
            });
        }
    }

    /// <summary>
    /// Call base.EndPaint after your paint functions !!!
    /// </summary>
    protected virtual void PostPaint(SKCanvas c)
    {

    }

    public void Paint(SKCanvas c, SKMatrix parentMatrix, SKRect screenClipRect, ref int count)
    {
        if(isSuspended)
            return;

        if(!IsVisible)
            return;

        // Applies this object's matrix first and then the parent's, giving local-to-screen for
        // this node.
        SKMatrix trMatrix = this.matrix.PostConcat(parentMatrix);
        if(IsClip)
        {
            // Culling maps only the corners (0, 0) and (Width, Height). An object entirely outside
            // screenClipRect returns before drawing anything, including its children.
            SKPoint p1 = trMatrix.MapPoint(0, 0);
            SKPoint p2 = trMatrix.MapPoint(width.Size, height.Size);

            float screenLeft = p1.X < p2.X ? p1.X : p2.X;
            float screenRight = p1.X > p2.X ? p1.X : p2.X;
            float screenTop = p1.Y < p2.Y ? p1.Y : p2.Y;
            float screenBottom = p1.Y > p2.Y ? p1.Y : p2.Y;

            if(screenLeft > screenClipRect.Right || screenTop > screenClipRect.Bottom || screenRight < screenClipRect.Left || screenBottom < screenClipRect.Top)
                return;

            // Narrows the rectangle passed to the children: a parent clip of 0 to 800 and an
            // object spanning 700 to 900 gives the descendants 700 to 800. When IsClip is false
            // there is no culling and the rectangle passes through unchanged.
            if(screenClipRect.Left < screenLeft) screenClipRect.Left = screenLeft;
            if(screenClipRect.Right > screenRight) screenClipRect.Right = screenRight;
            if(screenClipRect.Top < screenTop) screenClipRect.Top = screenTop;
            if(screenClipRect.Bottom > screenBottom) screenClipRect.Bottom = screenBottom;
        }

        using(var a0 = new SKAutoCanvasRestore(c, true))
        {
            count++;

            // SetMatrix replaces the canvas matrix rather than composing with it, so each node
            // sets its absolute transform from trMatrix.
            c.SetMatrix(trMatrix);

            BeginPaint(c);

            PrePaint(c);

            var childrenMatrix = trMatrix;

            // Pre-concatenation applies the scroll in local units before this object's transform,
            // so a scroll of 30 moves the children up 30 local units, which appear as 30 times the
            // scale on screen.
            if(ScrollOffsetX != 0 || ScrollOffsetY != 0)
                childrenMatrix = childrenMatrix.PreConcat(SKMatrix.CreateTranslation(-ScrollOffsetX, -ScrollOffsetY));

            PaintChildren(c, childrenMatrix, screenClipRect);

            // Resets to the unscrolled matrix so PostPaint and the scroll bars draw in this
            // object's local space.
            c.SetMatrix(trMatrix);

            PostPaint(c);

            ScrollsPaint(c);
        }

        // The border gets its own save scope with no clip, so it draws above the children and the
        // bars and is not cut by PaintClip.
        using(var a0 = new SKAutoCanvasRestore(c, true))
        {
            c.SetMatrix(trMatrix);

            this.PaintBorder(c);
        }

        c.Flush();
    }

    #endregion

    #region Hit Test (IsMouseOver)

    public virtual bool Collide(SKPoint pt)
    {
        if(isSuspended) return false;
        if(!IsVisible) return false;
        // Objects not yet initialized never register hits, so routing skips them and their
        // subtrees.
        if(!isInitialized) return false;

        // A non-clipping object accepts any point, so input is still routed to children that lie
        // outside its bounds. Edges are inclusive: a point at X = Width counts as inside.
        if(!IsClip) return true;

        if(pt.X < 0) return false;
        if(pt.X > Width.Size) return false;
        if(pt.Y < 0) return false;
        if(pt.Y > Height.Size) return false;

        return true;
    }

    public bool IsMouseOver
    {
        // On environments that cannot hover, the pointer counts as over an object only while a
        // touch is active.
        get { return (bbApp.Environment.CanHover || IsTouched) && Collide(MousePositionLocal); }
    }

    public bool IsTouched
    {
        get { return uiEngine.Input.IsTouched; }
    }

    #endregion

    #region Events

    public virtual void Event(string ID, uiObject sender, object data, ref bool handled)
    {
    }

    public class EventParams
    {
        /// <summary>
        /// A mutable flag shared along the whole Zoom, Triple, Scroll and KeyPress routes, so any
        /// receiver can stop further delivery.
        /// </summary>
        private bool handled;

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }

    internal void SendEvent(string ID, uiObject sender, object data, bool toParents, bool toSiblings, bool toChildren, ref bool handled)
    {
        // Delivery order: ancestors nearest first up to the top, then this object's siblings in
        // list order, then its descendants depth-first. The sender's own Event is never called,
        // and once handled is set nothing further is visited.
        if(handled)
            return;

        if(toParents && parent != null)
        {
            parent.Event(ID, sender, data, ref handled);

            if(handled)
                return;

            // Recursing with siblings and children disabled restricts the climb to the ancestor
            // chain; siblings and children of ancestors are not visited.
            parent.SendEvent(ID, sender, data, toParents, false, false, ref handled);

            if(handled)
                return;
        }

        if(toSiblings && parent != null)
        {
            parent.children.Lock();
            try
            {
                foreach(var itemX in parent.children.Items)
                {
                    if(itemX != this)
                    {
                        itemX.Event(ID, sender, data, ref handled);
                        if(handled) return;
                    }
                }
            }
            finally
            {
                parent.children.Unlock();
            }
        }

        if(toChildren)
        {
            this.children.Lock();
            try
            {
                foreach(var itemX in this.children.Items)
                {
                    itemX.Event(ID, sender, data, ref handled);
                    if(handled) return;

                    // Each child receives the event before its own subtree does, which gives
                    // pre-order delivery.
                    itemX.SendEvent(ID, sender, data, false, false, true, ref handled);
                    if(handled) return;
                }
            }
            finally
            {
                this.children.Unlock();
            }
        }
    }

    /// <summary>
    /// предназначен для вызывающего кода
    /// </summary>
    public bool SendEvent(string ID, object data, bool toParents, bool toSiblings, bool toChildren)
    {
        bool handled = false;
        // The caller becomes the sender, and the return value reports whether any receiver set
        // handled.
        SendEvent(ID, this, data, toParents, toSiblings, toChildren, ref handled);
        return handled;
    }

    #endregion

    #region UI Events ...

    /// <summary>
    /// position in local coordinates of this object ...
    /// </summary>
    public void TraceClick(SKPoint position, List<uiObject> outObjects)
    {
        // position arrives in the parent's content space and is mapped through this object's
        // inverse. Within each subtree, children's hits are appended before their parent, and the
        // topmost sibling is tried first.
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        SKPoint local = matrixInv.MapPoint(position);

        if(!Collide(local))
            return;

        SKPoint c = new(local.X + ScrollOffsetX, local.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].TraceClick(c, outObjects);
            }
        }
        finally
        {
            this.children.Unlock();
        }

        outObjects.Add(this);
    }

    public virtual void Touch(uiEvent_Touch evt, ref bool handled)
    {
        if(IsFocusable)
            IsFocused = true;
    }

    internal virtual void TouchInternal(uiEvent_Touch evt, ref bool handled)
    {
        // evt.Point is rewritten in place as it descends through each level. Before this object's
        // own Touch it is set back to this object's local coordinates. A handled child ends the
        // walk.
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        evt.Point = matrixInv.MapPoint(evt.Point);

        if(!Collide(evt.Point))
            return;

        // Any touch inside a node stops its momentum, so a touch halts flicks in every scrolling
        // ancestor along the hit path.
        ScrollsResetVelocity();

        SKPoint t = evt.Point;
        evt.Point = new(evt.Point.X + ScrollOffsetX, evt.Point.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].TouchInternal(evt, ref handled);
                if(handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        evt.Point = t;

        Touch(evt, ref handled);
    }

    public virtual void Click(uiEvent_Click evt, ref bool handled)
    {

    }

    internal virtual void ClickInternal(uiEvent_Click evt, ref bool handled)
    {
        // Children are tried topmost first. If none handles the click, a hit on one of this
        // object's scroll bars takes precedence over its own Click.
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        evt.Point = matrixInv.MapPoint(evt.Point);

        if(!Collide(evt.Point))
            return;

        SKPoint t = evt.Point;
        evt.Point = new(evt.Point.X + ScrollOffsetX, evt.Point.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].ClickInternal(evt, ref handled);
                if(handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        evt.Point = t;

        if(ScrollsClick(evt.Point))
        {
            handled = true;
            return;
        }

        Click(evt, ref handled);
    }

    public virtual void Move(uiEvent_Move evt, ref bool handled)
    {
    }

    internal virtual void MoveInternal(uiEvent_Move evt, ref bool handled)
    {
        // Routing is decided by where the drag started (StartPosition), so a drag stays with the
        // object it began on even when it ends elsewhere.
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        if(isDesignMode)
            return;

        evt.StartPosition = matrixInv.MapPoint(evt.StartPosition);
        evt.EndPosition = matrixInv.MapPoint(evt.EndPosition);

        if(!Collide(evt.StartPosition))
            return;

        SKPoint t0 = evt.StartPosition;
        SKPoint t1 = evt.EndPosition;

        evt.StartPosition = new(evt.StartPosition.X + ScrollOffsetX, evt.StartPosition.Y + ScrollOffsetY);
        evt.EndPosition = new(evt.EndPosition.X + ScrollOffsetX, evt.EndPosition.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].MoveInternal(evt, ref handled);
                if(handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        evt.StartPosition = t0;
        evt.EndPosition = t1;

        var ttm = uiEngine.Root?.ToolTipManager;

        // Children run first, so the deepest hit object with a non-empty tooltip becomes the
        // candidate, and ancestors do not replace it once CandidateFound is set.
        if(ttm != null && !ttm.CandidateFound)
        {
            string toolTip = GetToolTip(evt.EndPosition);
            if(!string.IsNullOrEmpty(toolTip))
                ttm.SetCandidate(this, toolTip);
        }

        Move(evt, ref handled);

        // Panning happens only when neither a child nor this object's Move handled the event, so a
        // subclass that handles drags suppresses scrolling.
        if(!handled && ScrollsMove(evt))
        {
            handled = true;
            return;
        }
    }

    internal virtual void MoveCapturedInternal(uiEvent_Move evt)
    {
        // Captured moves skip suspension, hit testing and children; only this object's scroll
        // handling runs, after mapping into its local space.
        evt.StartPosition = matrixInv.MapPoint(evt.StartPosition);
        evt.EndPosition = matrixInv.MapPoint(evt.EndPosition);

        ScrollsMove(evt);
    }

    public virtual void MoveRelease(uiEvent_MoveRelease evt, ref bool handled)
    {
    }

    internal virtual void MoveReleaseCapturedInternal(uiEvent_MoveRelease evt)
    {
        // Captured releases likewise go straight to the flick and bar-release logic, with no hit
        // test.
        evt.StartPosition = matrixInv.MapPoint(evt.StartPosition);
        evt.EndPosition = matrixInv.MapPoint(evt.EndPosition);

        ScrollsRelease(evt);
    }

    internal virtual void MoveReleaseInternal(uiEvent_MoveRelease evt, ref bool handled)
    {
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        evt.StartPosition = matrixInv.MapPoint(evt.StartPosition);
        evt.EndPosition = matrixInv.MapPoint(evt.EndPosition);

        if(!Collide(evt.StartPosition))
            return;

        SKPoint t0 = evt.StartPosition;
        SKPoint t1 = evt.EndPosition;

        evt.StartPosition = new(evt.StartPosition.X + ScrollOffsetX, evt.StartPosition.Y + ScrollOffsetY);
        evt.EndPosition = new(evt.EndPosition.X + ScrollOffsetX, evt.EndPosition.Y + ScrollOffsetY);

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].MoveReleaseInternal(evt, ref handled);
                if(handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        evt.StartPosition = t0;
        evt.EndPosition = t1;

        // A flick starts only when MoveRelease left the event unhandled, and it counts as handled
        // only when its velocity passes the theme minimum.
        MoveRelease(evt, ref handled);

        if(!handled && ScrollsRelease(evt))
        {
            handled = true;
            return;
        }
    }

    public virtual void Zoom(float zoomKoef, EventParams prms)
    {
    }

    internal virtual void ZoomInternal(float zoomKoef, EventParams prms)
    {
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        if(isDesignMode)
            return;

        // Hit testing uses the current mouse position, mapped through the whole parent chain at
        // each level, not a point carried with the event.
        if(!Collide(MousePositionLocal))
            return;

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].ZoomInternal(zoomKoef, prms);
                if(prms.Handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        Zoom(zoomKoef, prms);
    }

    public virtual void Triple(EventParams prms)
    {
    }

    internal virtual void TripleInternal(EventParams prms)
    {
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        // Unlike the zoom and scroll routers, this one does not check design mode.
        if(!Collide(MousePositionLocal))
            return;

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].TripleInternal(prms);
                if(prms.Handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        Triple(prms);
    }

    public virtual void Scroll(int delta, EventParams prms)
    {
    }

    internal virtual void ScrollInternal(int delta, EventParams prms)
    {
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        if(isDesignMode)
            return;

        // Children go first, so the innermost scrollable object under the mouse takes the wheel.
        // When it is at its limit, ScrollsMouseWheel returns false and the wheel falls through to
        // its parent.
        if(!Collide(MousePositionLocal))
            return;

        this.children.Lock();
        try
        {
            for(int i = this.children.Items.Length - 1; i >= 0; i--)
            {
                this.children.Items[i].ScrollInternal(delta, prms);
                if(prms.Handled)
                    return;
            }
        }
        finally
        {
            this.children.Unlock();
        }

        if(ScrollsMouseWheel(delta))
        {
            prms.Handled = true;
            return;
        }

        Scroll(delta, prms);
    }

    public virtual void KeyPress(uiKeyInfo keyInfo, EventParams prms)
    {
        bool isFocusSwitcher = false;

        // Tab and Enter, by key code or by the '\t' and '\r' characters, switch focus only on
        // objects with IsFocusSwitcher set.
        if(this.IsFocusSwitcher)
        {
            if(keyInfo.KeyCode == uiKeys.Tab)
                isFocusSwitcher = true;

            if(keyInfo.Key == '\t')
                isFocusSwitcher = true;

            if(keyInfo.KeyCode == uiKeys.Enter)
                isFocusSwitcher = true;

            if(keyInfo.KeyCode == uiKeys.NumEnter)
                isFocusSwitcher = true;

            if(keyInfo.Key == '\r')
                isFocusSwitcher = true;
        }

        if(isFocusSwitcher)
        {
            // FocusNextChild runs on this object and cycles the focusables in its own subtree; the
            // key counts as handled even when focus did not move.
            prms.Handled = true;
            FocusNextChild();
        }
    }

    internal void KeyPressInternal(uiKeyInfo keyInfo, EventParams prms)
    {
        // Bubbles upward until handled. A suspended or uninitialized object returns without
        // passing the key to its parent, which ends the bubbling there.
        if(isSuspended)
            return;

        if(!isInitialized)
            return;

        this.KeyPress(keyInfo, prms);

        if((!prms.Handled) && (this.Parent != null))
            this.Parent.KeyPressInternal(keyInfo, prms);
    }

    public virtual void OnPaste(string text)
    {
    }

    public virtual async Task<bool> ShowDialog(uiDialog_Base dialog)
    {
        // Every object delegates to the engine's root, so dialogs are hosted there whichever
        // object opens them.
        return await uiEngine.Root.ShowDialog(dialog);
    }

    #endregion

    #region Localization

    /// <summary>
    /// Вызывается из Measure, чтобы проверить, не поменялась ли локализация
    /// </summary>
    public void CheckLocVersion()
    {
        // Before the app is initialized nothing happens and locVersion stays unchanged, so the
        // first check after initialization applies the texts. In this file the check runs from
        // InitializeInternal.
        if(!bbApp.IsInitialized)
            return;

        int curVersion = bbApp.Loc.Version;

        if(this.locVersion != curVersion)
        {
            this.locVersion = curVersion;
            this.OnLocChanged();
        }
    }

    public void LocBind(bbLoc loc, Action<string> apply)
    {
        (locBindings ?? (locBindings = new())).Add((loc, apply));

        // Applies the text at once when localization is available; otherwise the first application
        // waits for OnLocChanged.
        if(bbApp.IsInitialized)
            apply(loc.GetText());
    }

    protected virtual void OnLocChanged()
    {
        if(locBindings != null)
            foreach((bbLoc, Action<string>) item in locBindings.ToArray())
            {
                (bbLoc loc, Action<string> apply) = item;
                apply(loc.GetText());
            }
    }

    #endregion
}
