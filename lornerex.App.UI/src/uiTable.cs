/*
 * Draws a bbDataSource as a scrollable table and turns pointer and key input into selection,
 * sorting, expansion and events. Layout gives the column edges from the client width and is
 * recomputed for every paint, tool tip and click; RowAt maps a y to a visible row using
 * ScrollOffsetY. Because painting and hit testing use the same two, what is clicked matches what
 * is drawn. Selection and expansion state live in the data source, and the table itself keeps only
 * the last clicked row id and time. Until SetDataSource gives a source, the table paints no rows
 * and ignores clicks and keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App.Data;
using SkiaSharp;

namespace lornerex.App.UI
{
    /// <summary>
    /// Table over a bbDataSource: a header with the display columns (click sorts; right click opens
    /// the filter dialog), the visible rows of the source (group rows expand on click), vertical
    /// scrolling, row selection. Cell text comes from the column, then GetCellValue; DrawCell may
    /// paint a cell itself. A second click on the same row, or Enter, activates it (OnRowActivate).
    /// </summary>
    [dataComponent("Table")]
    public class uiTable : uiObject
    {
        /// <summary>
        /// Only changed through SetDataSource, which keeps the DataRefreshed subscription on
        /// whichever source is current.
        /// </summary>
        private bbDataSource dataSource;
        /// <summary>
        /// Id and tick of the last row click, compared on the next click to detect activation.
        /// </summary>
        private string lastClickId;
        private long lastClickTime;
        private uiFont font;

        public uiTable(string classes = null, uiStyle style = null) : base(classes, style)
        {
            // Focusable so that Up, Down and Enter reach KeyPress.
            IsFocusable = true;
            IsVScrollEnabled = true;
            Width.Request.Mode = uiSizeMode.Fit;
            Height.Request.Mode = uiSizeMode.Fit;
            Style.Apply(this, classes);
        }

        public uiTableSelectionMode SelectionMode { get; set; } = uiTableSelectionMode.Single;

        /// <summary>
        /// Zero means the row height comes from the font, see LineHeight.
        /// </summary>
        public float RowHeight { get; set; } = 0;
        /// <summary>
        /// Zero means the header is as tall as a row.
        /// </summary>
        public float HeaderHeight { get; set; } = 0;
        /// <summary>
        /// Kept free on each side of the cell text; a cell narrower than twice this shows no text.
        /// </summary>
        public float CellPadding { get; set; } = 6;

        public bbDataSource DataSource => dataSource;

        public event EventHandler<GetCellValueEventArgs> GetCellValue;
        public event EventHandler<GetCellToolTipEventArgs> GetCellToolTip;
        public event EventHandler<DrawCellEventArgs> DrawCell;
        public event EventHandler<DrawHeaderEventArgs> DrawHeader;
        public event EventHandler<HeaderClickEventArgs> OnHeaderClick;
        public event EventHandler<CellClickEventArgs> OnCellClick;
        public event EventHandler<RowClickEventArgs> OnRowClick;
        public event EventHandler<RowClickEventArgs> OnRowActivate;
        public event EventHandler OnSelectionChanged;
        /// <summary>The same event as <see cref="OnSelectionChanged"/>, under the name the lornerex.NorvaBex.App dialogs use.</summary>
        public event EventHandler SelectionChanged { add => OnSelectionChanged += value; remove => OnSelectionChanged -= value; }
        /// <summary>The table draws no status bar; dialogs that switch it off set false.</summary>
        public bool ShowStatusBar { get; set; }

        public void SetDataSource(bbDataSource source)
        {
            // The old source is unhooked first, so its refreshes no longer repaint this table.
            if (dataSource != null) dataSource.DataRefreshed -= DataSource_DataRefreshed;
            dataSource = source;
            if (dataSource != null)
            {
                dataSource.DataRefreshed += DataSource_DataRefreshed;
                dataSource.Refresh();
            }
            // A new source always starts scrolled to the top; a null source leaves an empty table.
            ScrollOffsetY = 0;
            Invalidate_Layout();
        }

        /// <summary>
        /// Every refresh of the source, including sorting and filtering, invalidates the table.
        /// </summary>
        private void DataSource_DataRefreshed(object sender, EventArgs e) => Invalidate(0, true, false);

        public void ScrollToTop()
        {
            ScrollOffsetY = 0;
            Invalidate();
        }

        public void ScrollToBottom()
        {
            // Clamped at zero, so content shorter than the view stays at the top, e.g. content 500
            // and view 200 give 300.
            ScrollOffsetY = Math.Max(0, ScrollContentHeight - ScrollViewHeight);
            Invalidate();
        }

        /// <summary>Selects the rows whose data matches (replacing the selection).</summary>
        public void SelectData<T>(Func<T, bool> predicate) where T : class
        {
            // Group rows are skipped, and outside Multi mode only the first match is selected; the
            // event is raised even when nothing matched.
            if (dataSource == null) return;
            dataSource.ClearSelection();
            foreach (var row in dataSource.VisibleRows)
                if (!row.IsGroup && row.Data is T d && predicate(d))
                {
                    dataSource.Select(row.Id, true);
                    if (SelectionMode != uiTableSelectionMode.Multi) break;
                }
            OnSelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// An empty list when there is no source.
        /// </summary>
        public List<T> GetSelectedData<T>() where T : class => dataSource?.GetSelectedRowsData<T>() ?? new List<T>();

        /// <summary>The data of the selected row (null with none).</summary>
        public object? SelectedRow => dataSource?.SelectedData;

        #region Geometry

        private uiFont CurrentFont => Theme.Font;

        public override uiFont GetCurrentFont() => CurrentFont;

        /// <summary>
        /// Example: a font height of 13 gives 13 × 1.6 = 20.8, rounded up to 21.
        /// </summary>
        private float LineHeight => RowHeight > 0 ? RowHeight : (float)Math.Ceiling(CurrentFont.XSize.Height * 1.6f);
        private float HeadHeight => HeaderHeight > 0 ? HeaderHeight : LineHeight;

        /// <summary>
        /// Rebuilt from the header on every access; empty without a source.
        /// </summary>
        private List<bbDataColumn> Columns => dataSource?.Header.GetDisplayHeader().Where(c => c.IsVisible).ToList() ?? new List<bbDataColumn>();

        /// <summary>Left edge and width of each display column; fill columns share the width left over.</summary>
        private List<(bbDataColumn column, float left, float width)> Layout(float totalWidth)
        {
            var cols = Columns;
            // Fixed columns always keep their own width.
            float fixedSum = cols.Where(c => !c.IsFillWidth).Sum(c => c.Width.Value);
            int fills = cols.Count(c => c.IsFillWidth);
            // Fill columns share what the fixed ones leave but never drop below their own Width,
            // e.g. total 500, fixed 100 and 150 and two fills give 125 each; with total 300 each
            // fill keeps its Width, so the columns can be wider than the table.
            float fillWidth = fills > 0 ? Math.Max(0, totalWidth - fixedSum) / fills : 0;
            var result = new List<(bbDataColumn, float, float)>();
            // Lefts are relative to the client rect and follow display order with no gaps.
            float x = 0;
            foreach (var c in cols)
            {
                float w = c.IsFillWidth ? Math.Max(c.Width.Value, fillWidth) : c.Width.Value;
                result.Add((c, x, w));
                x += w;
            }
            return result;
        }

        /// <summary>
        /// Header plus one line per visible row, counting group rows.
        /// </summary>
        public override float ScrollContentHeight => HeadHeight + (dataSource?.VisibleRows.Count ?? 0) * LineHeight;
        public override float ScrollViewHeight => Height.Size;

        protected override uiMeasureResult LayoutMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
        {
            // Width is the sum of column widths at the offered width; height is the whole content,
            // so a Fit height grows with the rows.
            float w = Layout(availableWidth.Value).Sum(c => c.width);
            return new uiMeasureResult(w, ScrollContentHeight);
        }

        private int RowAt(float localY)
        {
            // Points inside the header give -1.
            if (dataSource == null || localY < HeadHeight) return -1;
            int i = (int)((localY - HeadHeight + ScrollOffsetY) / LineHeight);
            return i >= 0 && i < dataSource.VisibleRows.Count ? i : -1;
        }

        private int ColumnAt(List<(bbDataColumn column, float left, float width)> layout, float localX)
        {
            // Columns are half-open, so a point on a border belongs to the column on its right;
            // space past the last column gives -1.
            for (int i = 0; i < layout.Count; i++)
                if (localX >= layout[i].left && localX < layout[i].left + layout[i].width) return i;
            return -1;
        }

        #endregion

        #region Values

        private object CellValue(bbDataSourceRow row, bbDataColumn column, int rowIndex, int columnIndex, out SKColor? fore)
        {
            fore = null;
            // A group row shows its Id only in its own group column and nothing elsewhere.
            object original = row.IsGroup ? (row.GroupColumn == column ? row.Id : null) : column.GetValue(row.Data);
            var args = new GetCellValueEventArgs { RowIndex = rowIndex, ColumnIndex = columnIndex, Column = column, Row = row, OriginalValue = original, Value = original };
            // GetCellValue is not raised for group rows, so handlers cannot change them; fore is
            // whatever ForeColor the handler left.
            if (!row.IsGroup) GetCellValue?.Invoke(this, args);
            fore = args.ForeColor;
            return args.Value;
        }

        /// <summary>
        /// The DateTime arm must come before IFormattable, which DateTime also implements, or dates
        /// would not get the "g" short date and time format; the app's localisation culture is used
        /// once bbApp is initialized.
        /// </summary>
        private static string Format(object value) => value switch
        {
            null => "",
            DateTime dt => dt.ToString("g", bbApp.IsInitialized ? bbApp.Loc.CurrentCulture : System.Globalization.CultureInfo.CurrentCulture),
            IFormattable f => f.ToString(null, bbApp.IsInitialized ? bbApp.Loc.CurrentCulture : System.Globalization.CultureInfo.CurrentCulture),
            _ => value.ToString()
        };

        public override string GetToolTip(SKPoint localPoint)
        {
            int r = RowAt(localPoint.Y);
            var layout = Layout(GetClientRect().Width);
            int c = ColumnAt(layout, localPoint.X);
            // The header, a gap past the last column or empty space below the rows fall back to
            // the base tool tip.
            if (r < 0 || c < 0) return base.GetToolTip(localPoint);
            var row = dataSource.VisibleRows[r];
            var args = new GetCellToolTipEventArgs { Row = row, Column = layout[c].column, Value = CellValue(row, layout[c].column, r, c, out _) };
            GetCellToolTip?.Invoke(this, args);
            // A handler that leaves ToolTip null also falls back to the base tip.
            return args.ToolTip ?? base.GetToolTip(localPoint);
        }

        #endregion

        #region Paint

        protected override void PrePaint(SKCanvas c)
        {
            base.PrePaint(c);
            if (dataSource == null) return;
            dataSource.CheckLocVersion();

            var rect = GetClientRect();
            var nf = CurrentFont.NativeFont;
            var layout = Layout(rect.Width);
            float lh = LineHeight, hh = HeadHeight;
            using var paint = new SKPaint { IsAntialias = true };
            using var line = new SKPaint { Color = Theme.Color_Line, StrokeWidth = 1 };

            // Rows are clipped to the area below the header and painted first, and the header is
            // painted over them afterwards.
            c.Save();
            c.ClipRect(new SKRect(rect.Left, rect.Top + hh, rect.Right, rect.Bottom));
            var rows = dataSource.VisibleRows;
            int first = Math.Max(0, (int)(ScrollOffsetY / lh));
            int last = Math.Min(rows.Count - 1, (int)((ScrollOffsetY + rect.Height) / lh) + 1);
            for (int r = first; r <= last; r++)
            {
                var row = rows[r];
                // The row's y in canvas coordinates, shifted up by the scroll.
                float top = rect.Top + hh + r * lh - ScrollOffsetY;
                bool selected = dataSource.IsSelected(row.Id);
                // Selection colour wins over the group background; ordinary rows get none.
                SKColor back = selected ? Theme.Color_Selection : (row.IsGroup ? Theme.Color_BackgroundSecondary : SKColors.Transparent);
                // Transparent backgrounds are not painted.
                if (back.Alpha > 0)
                {
                    paint.Color = back;
                    c.DrawRect(new SKRect(rect.Left, top, rect.Right, top + lh), paint);
                }

                for (int ci = 0; ci < layout.Count; ci++)
                {
                    var (column, left, width) = layout[ci];
                    var bounds = new SKRect(rect.Left + left, top, rect.Left + left + width, top + lh);
                    object value = CellValue(row, column, r, ci, out SKColor? fore);
                    var args = new DrawCellEventArgs
                    {
                        Canvas = c, Bounds = bounds, RowIndex = r, ColumnIndex = ci, Column = column, Row = row, Value = value,
                        IsSelected = selected, DefaultBackColor = back, DefaultForeColor = fore ?? Theme.Color_Foreground
                    };
                    // DrawCell is not raised for group rows; setting Handled skips all default
                    // drawing for the cell.
                    if (!row.IsGroup) DrawCell?.Invoke(this, args);
                    if (args.Handled) continue;
                    // A bitmap value is drawn scaled to the cell with its aspect kept, never as
                    // text; a null image leaves the cell empty.
                    if (args.Value is uiBitmapResource bitmap)
                    {
                        if (bitmap.Image != null) c.DrawImage(bitmap.Image, bitmap.GetScaledRectAspect(bounds));
                        continue;
                    }
                    // Group rows show their label only in the first display column, indented two
                    // spaces per level with an arrow for the expanded state; ordinary cells show
                    // the formatted value.
                    string text = row.IsGroup && ci == 0 ? new string(' ', row.GroupLevel * 2) + (dataSource.IsExpanded(row.Id) ? "▾ " : "▸ ") + row.Id : Format(args.Value);
                    DrawText(c, nf, paint, text, bounds, column.Alignment, args.DefaultForeColor);
                }
                // Separator under each row.
                c.DrawLine(rect.Left, top + lh, rect.Right, top + lh, line);
            }
            c.Restore();

            // Header
            paint.Color = Theme.Color_BackgroundSecondary;
            // The header band is drawn after Restore, outside the row clip.
            c.DrawRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Top + hh), paint);
            for (int ci = 0; ci < layout.Count; ci++)
            {
                var (column, left, width) = layout[ci];
                var bounds = new SKRect(rect.Left + left, rect.Top, rect.Left + left + width, rect.Top + hh);
                // Falls back to the column name when there is no caption.
                string caption = column.Caption?.Value ?? column.Name;
                var args = new DrawHeaderEventArgs { Canvas = c, Bounds = bounds, Column = column, ColumnIndex = ci, Value = caption, DefaultBackColor = Theme.Color_BackgroundSecondary, DefaultForeColor = Theme.Color_Foreground };
                DrawHeader?.Invoke(this, args);
                if (!args.Handled)
                {
                    // A marker after the caption shows that a filter is set on the column.
                    string text = caption + (column.Filter != null ? " ⧩" : "");
                    DrawText(c, nf, paint, text, bounds, column.Alignment, args.DefaultForeColor);
                }
                // Vertical separator at each column's right edge, drawn even when DrawHeader
                // handled the cell.
                c.DrawLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom, line);
            }
            c.DrawLine(rect.Left, rect.Top + hh, rect.Right, rect.Top + hh, line);
        }

        private void DrawText(SKCanvas c, SKFont nf, SKPaint paint, string text, SKRect bounds, bbDataColumnAlignment align, SKColor color)
        {
            if (string.IsNullOrEmpty(text)) return;
            float avail = bounds.Width - 2 * CellPadding;
            if (avail <= 0) return;
            // Drops one character at a time until text plus "…" fits; if even "…" alone does not
            // fit, n reaches 0 and the clip cuts it.
            if (nf.MeasureText(text) > avail)
            {
                int n = text.Length;
                while (n > 0 && nf.MeasureText(text.Substring(0, n) + "…") > avail) n--;
                text = text.Substring(0, n) + "…";
            }
            float w = nf.MeasureText(text);
            float x = align switch
            {
                bbDataColumnAlignment.Center => bounds.MidX - w / 2,
                bbDataColumnAlignment.End => bounds.Right - CellPadding - w,
                _ => bounds.Left + CellPadding
            };
            // Skia's ascent is negative, so this puts the middle of the glyph box on the cell's
            // middle.
            float y = bounds.MidY - (nf.Metrics.Ascent + nf.Metrics.Descent) / 2;
            paint.Color = color;
            c.Save();
            // Clipped to the cell, so centred text wider than the cell does not spill into
            // neighbours.
            c.ClipRect(bounds);
            c.DrawText(text, x, y, nf, paint);
            c.Restore();
        }

        #endregion

        #region Input

        public override void Click(uiEvent_Click evt, ref bool handled)
        {
            base.Click(evt, ref handled);
            if (dataSource == null) return;
            var layout = Layout(GetClientRect().Width);
            int ci = ColumnAt(layout, evt.Point.X);

            // Clicks in the header raise OnHeaderClick first; a handler that sets Handled stops
            // the default sort or filter action.
            if (evt.Point.Y < HeadHeight)
            {
                // A header click beside the columns is left unhandled.
                if (ci < 0) return;
                var column = layout[ci].column;
                var hargs = new HeaderClickEventArgs { Column = column, ColumnIndex = ci };
                OnHeaderClick?.Invoke(this, hargs);
                handled = true;
                if (hargs.Handled) return;
                // Right click opens the filter dialog without waiting for it; any other click
                // sorts when the source allows sorting.
                if (evt.Source == uiTouchSource.MouseRight)
                    _ = ShowFilterDialogAsync();
                else if (dataSource.IsSortingEnabled)
                {
                    dataSource.Header.ToggleSort(column.Name);
                    dataSource.Refresh();
                }
                return;
            }

            // Clicks below the last row are left unhandled.
            int r = RowAt(evt.Point.Y);
            if (r < 0) return;
            handled = true;
            var row = dataSource.VisibleRows[r];
            // A group row only toggles expansion: no selection change and no click or activation
            // events.
            if (row.IsGroup)
            {
                dataSource.ToggleExpand(row.Id);
                Invalidate(0, true, false);
                return;
            }

            // Taken before the selection changes, so handlers see the row's previous state.
            bool wasSelected = dataSource.IsSelected(row.Id);
            if (SelectionMode == uiTableSelectionMode.Multi)
            {
                // Multi toggles the clicked row and keeps the others; the other modes, apart from
                // None, replace the selection with this row.
                if (wasSelected) dataSource.Deselect(row.Id);
                else dataSource.Select(row.Id, true);
            }
            else if (SelectionMode != uiTableSelectionMode.None)
            {
                dataSource.ClearSelection();
                dataSource.Select(row.Id, false);
            }
            if (SelectionMode != uiTableSelectionMode.None) OnSelectionChanged?.Invoke(this, EventArgs.Empty);

            // OnCellClick only when the click hit a column; OnRowClick is raised in every case,
            // with Column null in a gap.
            var column2 = ci >= 0 ? layout[ci].column : null;
            if (column2 != null)
                OnCellClick?.Invoke(this, new CellClickEventArgs { Row = row, Column = column2, RowIndex = r, ColumnIndex = ci, Value = CellValue(row, column2, r, ci, out _) });
            var args = new RowClickEventArgs { Row = row, Data = row.Data, Column = column2, WasSelected = wasSelected, Source = evt.Source };
            OnRowClick?.Invoke(this, args);

            long now = Environment.TickCount64;
            // A second click on the same row within 500 ms of the first activates it; clearing the
            // id makes a third click start a new pair.
            if (lastClickId == row.Id && now - lastClickTime < 500)
            {
                lastClickId = null;
                OnRowActivate?.Invoke(this, args);
            }
            else
            {
                lastClickId = row.Id;
                lastClickTime = now;
            }
            Invalidate();
        }

        public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
        {
            if (dataSource != null && IsFocused)
            {
                var rows = dataSource.VisibleRows;
                // -1 when nothing is selected or the selected row is no longer visible.
                int current = dataSource.SelectedRow != null ? rows.FindIndex(r => r.Id == dataSource.SelectedRow.Id) : -1;
                // Enter activates the selected row, with Source Keyboard, in every selection mode.
                if (keyInfo.IsEnter && current >= 0)
                {
                    var row = rows[current];
                    OnRowActivate?.Invoke(this, new RowClickEventArgs { Row = row, Data = row.Data, WasSelected = true, Source = uiTouchSource.Keyboard });
                    prms.Handled = true;
                    return;
                }
                // -2 marks keys other than Up and Down; with nothing selected, Down gives row 0
                // while Up also gives -2 and goes on to the base.
                int next = keyInfo.KeyCode == uiKeys.Down ? current + 1 : keyInfo.KeyCode == uiKeys.Up ? current - 1 : -2;
                if (next != -2 && SelectionMode != uiTableSelectionMode.None && rows.Count > 0)
                {
                    // Clamped, so Up on the first row and Down on the last keep the same row.
                    next = Math.Clamp(next, 0, rows.Count - 1);
                    dataSource.ClearSelection();
                    dataSource.Select(rows[next].Id, false);
                    float top = HeadHeight + next * LineHeight - ScrollOffsetY;
                    if (top < HeadHeight) ScrollOffsetY = next * LineHeight;
                    else if (top + LineHeight > Height.Size) ScrollOffsetY = HeadHeight + (next + 1) * LineHeight - Height.Size;
                    OnSelectionChanged?.Invoke(this, EventArgs.Empty);
                    prms.Handled = true;
                    Invalidate();
                    return;
                }
            }
            // Reached when there is no source, the table is not focused or the key was not used
            // here.
            base.KeyPress(keyInfo, prms);
        }

        private async System.Threading.Tasks.Task ShowFilterDialogAsync()
        {
            var dialog = new uiTableFilterDialog(dataSource);
            await ShowDialog(dialog);
            // Invalidates after the dialog closes, so changed filters and their header markers get
            // painted.
            Invalidate(0, true, false);
        }

        #endregion
    }
}
