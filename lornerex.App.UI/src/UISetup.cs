/*
 * Provides a chainable way to configure one uiObject. Each method writes one or a few properties
 * of the wrapped object and returns the wrapper cast to T, so calls can be chained, and a subclass
 * that passes itself as T keeps its own type through the chain. String overloads route values
 * through the object's ParseValue, ParseThickness or ParseColor, so all string interpretation
 * lives on the uiObject. Calls that affect size, margins, padding, spacing, alignment, visibility,
 * layout type, grid or tiles end with Invalidate_Layout. Position, scale, colors, borders,
 * rounding, clipping, focus flags and scrolling are written without it. uiObjectSetup is the
 * closed concrete form and converts implicitly back to the wrapped uiObject.
 */
using SkiaSharp;
using lornerex.App.Localization;

namespace lornerex.App.UI
{
    public partial class uiObjectSetupBase<T> where T : uiObjectSetupBase<T>
    {
        /// <summary>
        /// The object every call mutates; the wrapper keeps no other state, so two setups over the
        /// same object see each other's changes.
        /// </summary>
        protected uiObject parent;
        /// <summary>
        /// The reference is stored unchecked, so a null parent only fails on the first chained
        /// call.
        /// </summary>
        public uiObjectSetupBase(uiObject parent) { this.parent = parent; }

        /// <summary>
        /// Name and Debug change no geometry, so neither invalidates layout.
        /// </summary>
        public T Name(string name) { parent.Name = name; return (T)this; }
        public T Debug(bool value = true) { parent.Debug = value; return (T)this; }

        /// <summary>
        /// Mode is switched to Constant, but Min and Max are written only when supplied, so bounds
        /// set earlier survive; e.g. Width(100, max: 80) keeps the old Min, sets Max to 80 and
        /// Value to 100.
        /// </summary>
        public T Width(float value, float? min = null, float? max = null) { parent.Width.Request.Mode = uiSizeMode.Constant; if (min is not null) parent.Width.Request.Min = min.Value; if (max is not null) parent.Width.Request.Max = max.Value; parent.Width.Request.Value = value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Null min or max is skipped, but value is always passed through ParseValue.
        /// </summary>
        public T Width(string value, string min = null, string max = null) { parent.Width.Request.Mode = uiSizeMode.Constant; if (min is not null) parent.Width.Request.Min = parent.ParseValue(min); if (max is not null) parent.Width.Request.Max = parent.ParseValue(max); parent.Width.Request.Value = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Fit mode leaves Request.Value untouched, so a size set earlier by Width(...) stays
        /// stored after switching modes.
        /// </summary>
        public T Width_Fit(float? min = null, float? max = null) { parent.Width.Request.Mode = uiSizeMode.Fit; if (min is not null) parent.Width.Request.Min = min.Value; if (max is not null) parent.Width.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Unlike the float overload, min has no default and is always parsed; only max is
        /// optional.
        /// </summary>
        public T Width_Fit(string min, string max = null) { parent.Width.Request.Mode = uiSizeMode.Fit; parent.Width.Request.Min = parent.ParseValue(min); if (max is not null) parent.Width.Request.Max = parent.ParseValue(max); parent.Invalidate_Layout(); return (T)this; }
        public T Width_Content(float? min = null, float? max = null) { parent.Width.Request.Mode = uiSizeMode.Content; if (min is not null) parent.Width.Request.Min = min.Value; if (max is not null) parent.Width.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }
        public T Width_Content(string min, string max = null) { parent.Width.Request.Mode = uiSizeMode.Content; parent.Width.Request.Min = parent.ParseValue(min); if (max is not null) parent.Width.Request.Max = parent.ParseValue(max); parent.Invalidate_Layout(); return (T)this; }
        public T Width_ContentOrFit(float? min = null, float? max = null) { parent.Width.Request.Mode = uiSizeMode.ContentOrFit; if (min is not null) parent.Width.Request.Min = min.Value; if (max is not null) parent.Width.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Both strings must be given here, although a null max is still skipped rather than
        /// parsed.
        /// </summary>
        public T Width_ContentOrFit(string min, string max) { parent.Width.Request.Mode = uiSizeMode.ContentOrFit; parent.Width.Request.Min = parent.ParseValue(min); if (max is not null) parent.Width.Request.Max = parent.ParseValue(max); parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Mirrors Width on the vertical axis: bounds are written only when supplied, then Value is
        /// set and layout invalidated.
        /// </summary>
        public T Height(float value, float? min = null, float? max = null) { parent.Height.Request.Mode = uiSizeMode.Constant; if (min is not null) parent.Height.Request.Min = min.Value; if (max is not null) parent.Height.Request.Max = max.Value; parent.Height.Request.Value = value; parent.Invalidate_Layout(); return (T)this; }
        public T Height(string value, string min = null, string max = null) { parent.Height.Request.Mode = uiSizeMode.Constant; if (min is not null) parent.Height.Request.Min = parent.ParseValue(min); if (max is not null) parent.Height.Request.Max = parent.ParseValue(max); parent.Height.Request.Value = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }
        public T Height_Fit(float? min = null, float? max = null) { parent.Height.Request.Mode = uiSizeMode.Fit; if (min is not null) parent.Height.Request.Min = min.Value; if (max is not null) parent.Height.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }
        public T Height_Fit(string min, string max = null) { parent.Height.Request.Mode = uiSizeMode.Fit; parent.Height.Request.Min = parent.ParseValue(min); if (max is not null) parent.Height.Request.Max = parent.ParseValue(max); parent.Invalidate_Layout(); return (T)this; }
        public T Height_Content(float? min = null, float? max = null) { parent.Height.Request.Mode = uiSizeMode.Content; if (min is not null) parent.Height.Request.Min = min.Value; if (max is not null) parent.Height.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }
        public T Height_Content(string min, string max = null) { parent.Height.Request.Mode = uiSizeMode.Content; parent.Height.Request.Min = parent.ParseValue(min); if (max is not null) parent.Height.Request.Max = parent.ParseValue(max); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Height_ContentOrFit has only this float form; there is no string overload alongside it.
        /// </summary>
        public T Height_ContentOrFit(float? min = null, float? max = null) { parent.Height.Request.Mode = uiSizeMode.ContentOrFit; if (min is not null) parent.Height.Request.Min = min.Value; if (max is not null) parent.Height.Request.Max = max.Value; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// These setters change only one bound and leave the sizing mode and Value as they are.
        /// </summary>
        public T Width_Min(float value) { parent.Width.Request.Min = value; parent.Invalidate_Layout(); return (T)this; }
        public T Width_Min(string value) { parent.Width.Request.Min = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }
        public T Width_Max(float value) { parent.Width.Request.Max = value; parent.Invalidate_Layout(); return (T)this; }
        public T Width_Max(string value) { parent.Width.Request.Max = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }
        public T Height_Min(float value) { parent.Height.Request.Min = value; parent.Invalidate_Layout(); return (T)this; }
        public T Height_Min(string value) { parent.Height.Request.Min = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }
        public T Height_Max(float value) { parent.Height.Request.Max = value; parent.Invalidate_Layout(); return (T)this; }
        public T Height_Max(string value) { parent.Height.Request.Max = parent.ParseValue(value); parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Delegates to Width and Height, so layout is invalidated twice and existing Min and Max
        /// bounds are left unchanged.
        /// </summary>
        public T Size(float width, float height) { Width(width); Height(height); return (T)this; }
        public T Size(string width, string height) { Width(width); Height(height); return (T)this; }
        /// <summary>
        /// Both axes switch mode without touching bounds, since the inner calls pass no min or max.
        /// </summary>
        public T Size_Fit() { Width_Fit(); Height_Fit(); return (T)this; }
        public T Size_Content() { Width_Content(); Height_Content(); return (T)this; }

        /// <summary>
        /// X and Y are written directly without Invalidate_Layout.
        /// </summary>
        public T MoveTo(float x, float y) { parent.X = x; parent.Y = y; return (T)this; }
        public T MoveTo(string x, string y) { parent.X = parent.ParseValue(x); parent.Y = parent.ParseValue(y); return (T)this; }
        public T MoveToX(float x) { parent.X = x; return (T)this; }
        public T MoveToX(string x) { parent.X = parent.ParseValue(x); return (T)this; }
        public T MoveToY(float y) { parent.Y = y; return (T)this; }
        public T MoveToY(string y) { parent.Y = parent.ParseValue(y); return (T)this; }

        /// <summary>
        /// Offsets are added to the current position; e.g. with X = 10, Move(5, -2) leaves X at 15
        /// and lowers Y by 2.
        /// </summary>
        public T Move(float dx, float dy) { parent.X += dx; parent.Y += dy; return (T)this; }
        /// <summary>
        /// Each delta is parsed on its own before it is added, so the two strings may use different
        /// notations.
        /// </summary>
        public T Move(string dx, string dy) { parent.X += parent.ParseValue(dx); parent.Y += parent.ParseValue(dy); return (T)this; }
        public T MoveX(float dx) { parent.X += dx; return (T)this; }
        public T MoveX(string dx) { parent.X += parent.ParseValue(dx); return (T)this; }
        public T MoveY(float dy) { parent.Y += dy; return (T)this; }
        public T MoveY(string dy) { parent.Y += parent.ParseValue(dy); return (T)this; }

        /// <summary>
        /// Scale writes both factors with no layout invalidation.
        /// </summary>
        public T Scale(float x, float y) { parent.ScaleX = x; parent.ScaleY = y; return (T)this; }
        /// <summary>
        /// Uniform form: one factor is copied to ScaleX and ScaleY.
        /// </summary>
        public T Scale(float scale) { parent.ScaleX = scale; parent.ScaleY = scale; return (T)this; }

        /// <summary>
        /// Sets all sides through the existing Margin object, whereas the string form below
        /// replaces Margin with the ParseThickness result.
        /// </summary>
        public T Margin(float all) { parent.Margin.All = all; parent.Invalidate_Layout(); return (T)this; }
        public T Margin(string value) { parent.Margin = parent.ParseThickness(value); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// horizontal goes to Left and Right, vertical to Top and Bottom; e.g. Margin(4, 8) gives
        /// Left = Right = 4 and Top = Bottom = 8.
        /// </summary>
        public T Margin(float horizontal, float vertical) { parent.Margin.Left = horizontal; parent.Margin.Right = horizontal; parent.Margin.Top = vertical; parent.Margin.Bottom = vertical; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Only sides that are given change. A single positional float binds to Margin(float all),
        /// so this form is reached through named arguments or three or four values.
        /// </summary>
        public T Margin(float? left = null, float? top = null, float? right = null, float? bottom = null) { if (left is not null) parent.Margin.Left = left.Value; if (top is not null) parent.Margin.Top = top.Value; if (right is not null) parent.Margin.Right = right.Value; if (bottom is not null) parent.Margin.Bottom = bottom.Value; parent.Invalidate_Layout(); return (T)this; }

        public T Padding(float all) { parent.Padding.All = all; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Assigns the given thickness object as Padding; Margin has no matching overload.
        /// </summary>
        public T Padding(uiThickness value) { parent.Padding = value; parent.Invalidate_Layout(); return (T)this; }
        public T Padding(string value) { parent.Padding = parent.ParseThickness(value); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Same split as Margin(horizontal, vertical): horizontal to Left and Right, vertical to
        /// Top and Bottom.
        /// </summary>
        public T Padding(float horizontal, float vertical) { parent.Padding.Left = horizontal; parent.Padding.Right = horizontal; parent.Padding.Top = vertical; parent.Padding.Bottom = vertical; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Null sides keep their current padding; as with Margin, named arguments are what select
        /// this form over the all-sides one.
        /// </summary>
        public T Padding(float? left = null, float? top = null, float? right = null, float? bottom = null) { if (left is not null) parent.Padding.Left = left.Value; if (top is not null) parent.Padding.Top = top.Value; if (right is not null) parent.Padding.Right = right.Value; if (bottom is not null) parent.Padding.Bottom = bottom.Value; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// h goes to HSpacing and v to VSpacing.
        /// </summary>
        public T Spacing(float h, float v) { parent.HSpacing = h; parent.VSpacing = v; parent.Invalidate_Layout(); return (T)this; }
        public T Spacing(string h, string v) { parent.HSpacing = parent.ParseValue(h); parent.VSpacing = parent.ParseValue(v); parent.Invalidate_Layout(); return (T)this; }
        public T Spacing(float all) { parent.HSpacing = all; parent.VSpacing = all; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Parsed once, so both spacings receive the same value.
        /// </summary>
        public T Spacing(string all) { float s = parent.ParseValue(all); parent.HSpacing = s; parent.VSpacing = s; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Alignment is set without changing LayoutType, so it applies to whatever layout the
        /// object already has.
        /// </summary>
        public T Align(uiAlign h, uiAlign v) { parent.LayoutBehavior.HAlign = h; parent.LayoutBehavior.VAlign = v; parent.Invalidate_Layout(); return (T)this; }
        public T AlignH(uiAlign align) { parent.LayoutBehavior.HAlign = align; parent.Invalidate_Layout(); return (T)this; }
        public T AlignV(uiAlign align) { parent.LayoutBehavior.VAlign = align; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Visibility changes invalidate layout because a hidden object can change how siblings are
        /// arranged.
        /// </summary>
        public T IsVisible(bool visible = true) { parent.IsVisible = visible; parent.Invalidate_Layout(); return (T)this; }
        public T Show() { parent.IsVisible = true; parent.Invalidate_Layout(); return (T)this; }
        public T Hide() { parent.IsVisible = false; parent.Invalidate_Layout(); return (T)this; }

        public T ToolTip(string text) { parent.ToolTip = text; return (T)this; }
        /// <summary>
        /// LocBind gets a callback that writes ToolTip, so each localized string it delivers
        /// replaces the tooltip on this same object.
        /// </summary>
        public T ToolTip(bbLoc loc) { parent.LocBind(loc, (s) => parent.ToolTip = s); return (T)this; }

        /// <summary>
        /// Clip and ClipChildren set separate flags.
        /// </summary>
        public T Clip(bool clip = true) { parent.IsClip = clip; return (T)this; }
        public T ClipChildren(bool clip = true) { parent.IsClipChildren = clip; return (T)this; }

        /// <summary>
        /// Design and focus flags are written with no layout invalidation.
        /// </summary>
        public T DesignMode(bool designMode = true) { parent.IsDesignMode = designMode; return (T)this; }
        public T IsFocusable(bool focusable = true) { parent.IsFocusable = focusable; return (T)this; }
        public T IsFocusSwitcher(bool switcher = true) { parent.IsFocusSwitcher = switcher; return (T)this; }
        public T IsFocusVisibilityLocked(bool locked = true) { parent.IsFocusVisibilityLocked = locked; return (T)this; }

        /// <summary>
        /// Absolute placement stores its coordinates in LayoutBehavior.AbsoluteX/Y, separate from
        /// the X and Y that MoveTo writes.
        /// </summary>
        public T Layout_Absolute(float x, float y) { parent.LayoutBehavior.LayoutType = uiLayoutType.Absolute; parent.LayoutBehavior.AbsoluteX = x; parent.LayoutBehavior.AbsoluteY = y; parent.Invalidate_Layout(); return (T)this; }
        public T Layout_Absolute(string x, string y) { parent.LayoutBehavior.LayoutType = uiLayoutType.Absolute; parent.LayoutBehavior.AbsoluteX = parent.ParseValue(x); parent.LayoutBehavior.AbsoluteY = parent.ParseValue(y); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Switches to Absolute but keeps any AbsoluteX/Y stored earlier.
        /// </summary>
        public T Layout_Absolute() { parent.LayoutBehavior.LayoutType = uiLayoutType.Absolute; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// A null alignment leaves the current one, so Layout_Margin() only changes the layout
        /// type.
        /// </summary>
        public T Layout_Margin(uiAlign? h = null, uiAlign? v = null) { parent.LayoutBehavior.LayoutType = uiLayoutType.Margin; if (h is not null) parent.LayoutBehavior.HAlign = h.Value; if (v is not null) parent.LayoutBehavior.VAlign = v.Value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// The shortcuts below name the horizontal part first, then the vertical. Left and Top map
        /// to Start, Right and Bottom to End, and a single word applies to both axes.
        /// </summary>
        public T Layout_Margin_LeftTop() => Layout_Margin(uiAlign.Start, uiAlign.Start);
        public T Layout_Margin_LeftCenter() => Layout_Margin(uiAlign.Start, uiAlign.Center);
        public T Layout_Margin_LeftBottom() => Layout_Margin(uiAlign.Start, uiAlign.End);
        public T Layout_Margin_LeftStretch() => Layout_Margin(uiAlign.Start, uiAlign.Stretch);
        public T Layout_Margin_CenterTop() => Layout_Margin(uiAlign.Center, uiAlign.Start);
        public T Layout_Margin_Center() => Layout_Margin(uiAlign.Center, uiAlign.Center);
        public T Layout_Margin_CenterBottom() => Layout_Margin(uiAlign.Center, uiAlign.End);
        public T Layout_Margin_CenterStretch() => Layout_Margin(uiAlign.Center, uiAlign.Stretch);
        public T Layout_Margin_RightTop() => Layout_Margin(uiAlign.End, uiAlign.Start);
        public T Layout_Margin_RightCenter() => Layout_Margin(uiAlign.End, uiAlign.Center);
        public T Layout_Margin_RightBottom() => Layout_Margin(uiAlign.End, uiAlign.End);
        public T Layout_Margin_RightStretch() => Layout_Margin(uiAlign.End, uiAlign.Stretch);
        public T Layout_Margin_StretchTop() => Layout_Margin(uiAlign.Stretch, uiAlign.Start);
        public T Layout_Margin_StretchCenter() => Layout_Margin(uiAlign.Stretch, uiAlign.Center);
        public T Layout_Margin_StretchBottom() => Layout_Margin(uiAlign.Stretch, uiAlign.End);
        public T Layout_Margin_Stretch() => Layout_Margin(uiAlign.Stretch, uiAlign.Stretch);

        /// <summary>
        /// Left and Right docking set VAlign, while Top and Bottom set HAlign. The alignment given
        /// is therefore the one along the docked edge, and it defaults to Stretch.
        /// </summary>
        public T Layout_Dock_Left(uiAlign align = uiAlign.Stretch) { parent.LayoutBehavior.LayoutType = uiLayoutType.Dock; parent.LayoutBehavior.Dock = uiDock.Left; parent.LayoutBehavior.VAlign = align; parent.Invalidate_Layout(); return (T)this; }
        public T Layout_Dock_Top(uiAlign align = uiAlign.Stretch) { parent.LayoutBehavior.LayoutType = uiLayoutType.Dock; parent.LayoutBehavior.Dock = uiDock.Top; parent.LayoutBehavior.HAlign = align; parent.Invalidate_Layout(); return (T)this; }
        public T Layout_Dock_Right(uiAlign align = uiAlign.Stretch) { parent.LayoutBehavior.LayoutType = uiLayoutType.Dock; parent.LayoutBehavior.Dock = uiDock.Right; parent.LayoutBehavior.VAlign = align; parent.Invalidate_Layout(); return (T)this; }
        public T Layout_Dock_Bottom(uiAlign align = uiAlign.Stretch) { parent.LayoutBehavior.LayoutType = uiLayoutType.Dock; parent.LayoutBehavior.Dock = uiDock.Bottom; parent.LayoutBehavior.HAlign = align; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Fill changes no alignment.
        /// </summary>
        public T Layout_Dock_Fill() { parent.LayoutBehavior.LayoutType = uiLayoutType.Dock; parent.LayoutBehavior.Dock = uiDock.Fill; parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// lineStart and lineEnd are written on every call, so omitting them clears flags set
        /// earlier; null alignments, by contrast, keep their previous values.
        /// </summary>
        public T Layout_Flow(uiAlign? align = null, uiAlign? valign = null, bool lineStart = false, bool lineEnd = false) { parent.LayoutBehavior.LayoutType = uiLayoutType.Flow; if (align is not null) parent.LayoutBehavior.HAlign = align.Value; if (valign is not null) parent.LayoutBehavior.VAlign = valign.Value; parent.LayoutBehavior.Flow.LineStart = lineStart; parent.LayoutBehavior.Flow.LineEnd = lineEnd; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Uses the given horizontal alignment and BaselineOrCenter vertically; the line flags fall
        /// back to false.
        /// </summary>
        public T Layout_Flow_Baseline(uiAlign? h = null) => Layout_Flow(h, uiAlign.BaselineOrCenter);

        /// <summary>
        /// Places this object in a cell through LayoutBehavior.Grid. By default that is column 0,
        /// row 0 with spans of 1. The Grid methods below write LayoutSettings.Grid instead.
        /// </summary>
        public T Layout_Grid(int column = 0, int row = 0, int columnSpan = 1, int rowSpan = 1, uiAlign? align = null, uiAlign? valign = null) { parent.LayoutBehavior.LayoutType = uiLayoutType.Grid; parent.LayoutBehavior.Grid.Column = column; parent.LayoutBehavior.Grid.Row = row; parent.LayoutBehavior.Grid.ColumnSpan = columnSpan; parent.LayoutBehavior.Grid.RowSpan = rowSpan; if (align is not null) parent.LayoutBehavior.HAlign = align.Value; if (valign is not null) parent.LayoutBehavior.VAlign = valign.Value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Reset receives the counts, modes and values, and the optional alignments are applied
        /// only when given.
        /// </summary>
        public T Grid(int cols, int rows, uiSizeMode colMode = uiSizeMode.Content, uiSizeMode rowMode = uiSizeMode.Content, float colValue = 1f, float rowValue = 1f, uiAlign? hAlign = null, uiAlign? vAlign = null) { parent.LayoutSettings.Grid.Reset(cols, rows, colMode, rowMode, colValue, rowValue); if (hAlign is not null) parent.LayoutSettings.Grid.HAlign = hAlign.Value; if (vAlign is not null) parent.LayoutSettings.Grid.VAlign = vAlign.Value; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Both track values are parsed, then passed on to the float overload.
        /// </summary>
        public T Grid(int cols, int rows, uiSizeMode colMode, uiSizeMode rowMode, string colValue, string rowValue, uiAlign? hAlign = null, uiAlign? vAlign = null) => Grid(cols, rows, colMode, rowMode, parent.ParseValue(colValue), parent.ParseValue(rowValue), hAlign, vAlign);
        /// <summary>
        /// Gives cols columns and one row, each in Content mode with value 1.
        /// </summary>
        public T Grid(int cols) => Grid(cols, 1);
        /// <summary>
        /// Defaults min 0 and max float.MaxValue leave a column unbounded unless limits are passed.
        /// </summary>
        public T GridCol(int col, uiSizeMode mode, float value = 1f, float min = 0f, float max = float.MaxValue, bool isStretched = false) { parent.LayoutSettings.Grid.Col(col, mode, value, min, max, isStretched); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// A null min becomes 0 and a null max becomes float.MaxValue, matching the float
        /// overload's defaults.
        /// </summary>
        public T GridCol(int col, uiSizeMode mode, string value, string min = null, string max = null, bool isStretched = false) { parent.LayoutSettings.Grid.Col(col, mode, parent.ParseValue(value), min != null ? parent.ParseValue(min) : 0f, max != null ? parent.ParseValue(max) : float.MaxValue, isStretched); parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// Row counterpart of GridCol, with the same defaults of 0 and float.MaxValue for the
        /// bounds.
        /// </summary>
        public T GridRow(int row, uiSizeMode mode, float value = 1f, float min = 0f, float max = float.MaxValue, bool isStretched = false) { parent.LayoutSettings.Grid.Row(row, mode, value, min, max, isStretched); parent.Invalidate_Layout(); return (T)this; }
        public T GridRow(int row, uiSizeMode mode, string value, string min = null, string max = null, bool isStretched = false) { parent.LayoutSettings.Grid.Row(row, mode, parent.ParseValue(value), min != null ? parent.ParseValue(min) : 0f, max != null ? parent.ParseValue(max) : float.MaxValue, isStretched); parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Only sets the layout type; tile widths come from the Tiles methods.
        /// </summary>
        public T Layout_Tile() { parent.LayoutBehavior.LayoutType = uiLayoutType.Tile; parent.Invalidate_Layout(); return (T)this; }
        /// <summary>
        /// The theme's default content width, after parsing, becomes the maximum and two thirds of
        /// it the minimum; e.g. 300 gives MinTileWidth 200 and MaxTileWidth 300.
        /// </summary>
        public T Tiles() { float max = parent.ParseValue(parent.Theme.DefaultContentWidth); parent.LayoutSettings.Tile.MinTileWidth = max - max / 3; parent.LayoutSettings.Tile.MaxTileWidth = max; parent.Invalidate_Layout(); return (T)this; }
        public T Tiles(float minWidth, float maxWidth) { parent.LayoutSettings.Tile.MinTileWidth = minWidth; parent.LayoutSettings.Tile.MaxTileWidth = maxWidth; parent.Invalidate_Layout(); return (T)this; }
        public T Tiles(string minWidth, string maxWidth) { parent.LayoutSettings.Tile.MinTileWidth = parent.ParseValue(minWidth); parent.LayoutSettings.Tile.MaxTileWidth = parent.ParseValue(maxWidth); parent.Invalidate_Layout(); return (T)this; }

        /// <summary>
        /// Colors and border values are written without invalidating layout.
        /// </summary>
        public T ColorBackground(SKColor color) { parent.ColorBackground = color; return (T)this; }
        public T ColorBackground(string color) { parent.ColorBackground = parent.ParseColor(color); return (T)this; }
        public T ColorBorder(SKColor color) { parent.ColorBorder = color; return (T)this; }
        public T ColorBorder(string color) { parent.ColorBorder = parent.ParseColor(color); return (T)this; }
        public T BorderWidth(float width) { parent.BorderWidth = width; return (T)this; }
        public T BorderWidth(string width) { parent.BorderWidth = parent.ParseValue(width); return (T)this; }
        /// <summary>
        /// Each call resets BorderDashGap to 0 along with setting the dash length.
        /// </summary>
        public T BorderDash(float length) { parent.BorderDash = length; parent.BorderDashGap = 0; return (T)this; }
        public T BorderDash(string length) { parent.BorderDash = parent.ParseValue(length); parent.BorderDashGap = 0; return (T)this; }
        /// <summary>
        /// Borders is cleared to none, then each enabled side is OR-ed back in; e.g. left: false
        /// leaves top, right and bottom. Color and width are set as well.
        /// </summary>
        public T Border(SKColor color, float thickness = 1, bool left = true, bool top = true, bool right = true, bool bottom = true) { parent.Borders = uiBorderFlags.none; if (left) parent.Borders |= uiBorderFlags.left; if (top) parent.Borders |= uiBorderFlags.top; if (right) parent.Borders |= uiBorderFlags.right; if (bottom) parent.Borders |= uiBorderFlags.bottom; parent.ColorBorder = color; parent.BorderWidth = thickness; return (T)this; }
        /// <summary>
        /// This overload always enables all four sides.
        /// </summary>
        public T Border(SKColor color, string thickness) { parent.Borders = uiBorderFlags.all; parent.ColorBorder = color; parent.BorderWidth = parent.ParseValue(thickness); return (T)this; }
        /// <summary>
        /// The color is parsed from text and thickness defaults to "1", which is passed through
        /// ParseValue like any other value.
        /// </summary>
        public T Border(string color, string thickness = "1", bool left = true, bool top = true, bool right = true, bool bottom = true) { parent.Borders = uiBorderFlags.none; if (left) parent.Borders |= uiBorderFlags.left; if (top) parent.Borders |= uiBorderFlags.top; if (right) parent.Borders |= uiBorderFlags.right; if (bottom) parent.Borders |= uiBorderFlags.bottom; parent.ColorBorder = parent.ParseColor(color); parent.BorderWidth = parent.ParseValue(thickness); return (T)this; }
        /// <summary>
        /// Setting a single radius clears RoundingCorners to null.
        /// </summary>
        public T Rounding(float radius) { parent.Rounding = radius; parent.RoundingCorners = null; return (T)this; }
        public T Rounding(string radius) { parent.Rounding = parent.ParseValue(radius); parent.RoundingCorners = null; return (T)this; }

        /// <summary>
        /// Both axes default to enabled; the single-axis setters below leave the other axis alone.
        /// </summary>
        public T Scrolling(bool vertical = true, bool horizontal = true) { parent.IsVScrollEnabled = vertical; parent.IsHScrollEnabled = horizontal; return (T)this; }
        public T ScrollingV(bool enabled = true) { parent.IsVScrollEnabled = enabled; return (T)this; }
        public T ScrollingH(bool enabled = true) { parent.IsHScrollEnabled = enabled; return (T)this; }
    }

    /// <summary>
    /// Closes the generic base over itself, so chained calls return uiObjectSetup.
    /// </summary>
    public class uiObjectSetup : uiObjectSetupBase<uiObjectSetup>
    {
        public uiObjectSetup(uiObject parent) : base(parent) { }

        /// <summary>
        /// Lets a finished chain be used wherever a uiObject is expected, yielding the wrapped
        /// object itself.
        /// </summary>
        public static implicit operator uiObject(uiObjectSetup s) => s.parent;
    }
}
