/*
 * Two SkiaSharp-drawn controls: a tree list and a month calendar grid. The tree keeps expansion,
 * selection and focus as sets of node identities, outside the node objects. RebuildVisible
 * flattens the expanded branches into one row list. That list drives painting, scroll height,
 * mouse hit-testing and keyboard navigation, with row index equal to (y + scroll) / RowHeight. The
 * calendar lays out six weeks of seven days from a start date aligned to the culture's first day
 * of week. Its click hit-test and its painting share that start date and the same header and cell
 * geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Nodes are reached by walking down from a hidden root, and state is keyed by Identity strings, so
/// new node objects with the same identities keep their expanded and selected state after a
/// rebuild.
/// </summary>
public class uiTree : uiObject
{
    public SKColor ColorRowBackground { get; set; } = SKColor.Parse( "#FFFFFF" );
    public SKColor ColorRowAlternate { get; set; } = SKColor.Parse( "#FAFAFA" );
    public SKColor ColorRowSelected { get; set; } = SKColor.Parse( "#E3F2FD" );
    public SKColor ColorRowHover { get; set; } = SKColor.Parse( "#F5F5F5" );
    public SKColor ColorForeground { get; set; } = SKColor.Parse( "#212121" );
    public SKColor ColorForeSelected { get; set; } = SKColor.Parse( "#0D47A1" );
    public SKColor ColorFocusBorder { get; set; } = SKColor.Parse( "#0078D7" );
    public SKColor ColorTriangle { get; set; } = SKColor.Parse( "#646464" );

    /// <summary>
    /// One instance serves every row in PaintNode, and its fields are overwritten per row, so a
    /// handler that keeps the object sees only the last painted row's values later.
    /// </summary>
    private readonly DrawNodeEventArgs _cachedDrawArgs = new();

    /// <summary>
    /// The root is never drawn and never enters the row list; only its children and their expanded
    /// descendants become rows.
    /// </summary>
    private readonly uiTreeNode _root;
    /// <summary>
    /// Source of truth for expansion; node.IsExpanded is copied from this set only for nodes that
    /// AddVisible reaches.
    /// </summary>
    private readonly HashSet<string> _expandedIds = new();
    /// <summary>
    /// May hold ids of nodes hidden under collapsed parents; painting only checks rows present in
    /// _visibleNodes.
    /// </summary>
    private readonly HashSet<string> _selectedIds = new();
    /// <summary>
    /// Depth-first pre-order list of the rows currently shown; entry i occupies content y from i *
    /// RowHeight to (i + 1) * RowHeight.
    /// </summary>
    private List<uiTreeNode> _visibleNodes = new();
    /// <summary>
    /// Can name a node that is hidden under a collapsed parent, in which case KeyPress finds no
    /// index for it and treats focus as absent.
    /// </summary>
    private string? _focusedId;
    /// <summary>
    /// Fixed end of a Shift range selection, moved by a plain click, by SelectNode and by
    /// navigation without Shift or Ctrl.
    /// </summary>
    private string? _anchorId;
    /// <summary>
    /// Checked only by ExpandNode, CollapseNode, ExpandAll, CollapseAll and ExpandTo; ToggleExpand,
    /// Refresh and RestoreState rebuild regardless.
    /// </summary>
    private bool _updating;

    // Reusable paints — никогда не создаём новые в PostPaint
    private readonly SKPaint _bgPaint = new() { Style = SKPaintStyle.Fill };
    private readonly SKPaint _fgPaint = new() { IsAntialias = true };
    private readonly SKPaint _borderPaint = new() { IsAntialias = false, Style = SKPaintStyle.Stroke, StrokeWidth = 1f };
    private readonly SKPaint _trianglePaint = new() { IsAntialias = true, Style = SKPaintStyle.Fill };
    private readonly SKPath _trianglePath = new();

    public uiTree( string? classes = null, uiStyle? style = null ) : base( classes, style )
    {
        _root = new uiTreeNode( "__root__", null, null, null, -1 );
        Design();
    }

    private void Design()
    {
        this.Setup
            .Layout_Margin_Stretch()
            .ColorBackground( Theme.Color_CardBackground )
            .ScrollingV( true )
            .IsFocusable( true );
    }

    // ── Публичный API ─────────────────────────────────────────────────────────

    /// <summary>Корень дерева. Клиент добавляет дочерние узлы через Add().</summary>
    public uiTreeNode Root => _root;

    /// <summary>Начинает пакетное обновление — запрещает перестройку VisibleNodes до EndUpdate.</summary>
    public void BeginUpdate()
    {
        // Expand and collapse calls made after this only edit the id set, so EndUpdate or Refresh
        // is needed before the rows reflect them.
        _updating = true;
    }

    /// <summary>Завершает пакетное обновление и перестраивает VisibleNodes за одну операцию.</summary>
    public void EndUpdate()
    {
        _updating = false;
        // Stale ids are dropped before the rebuild, and ScrollsValidate runs after it because the
        // content height depends on the new row count.
        CleanupIds();
        RebuildVisible();
        ScrollsValidate();
        Invalidate( 0, false, false );
    }

    /// <summary>Помечает данные узла как изменённые. Вызывается из обработчика DrawNode.</summary>
    public void InvalidateNode()
    {
        Invalidate( 0, false, false );
    }

    /// <summary>
    /// For example, 40 visible rows at a RowHeight of 20 give a content height of 800.
    /// </summary>
    public override float ScrollContentHeight => _visibleNodes.Count * RowHeight;
    public override float ScrollViewHeight => Height.Size;

    public override SKRect ScrollVBarRect => new SKRect( 0, 0, Width.Size, Height.Size );

    /// <summary>Перестраивает список видимых узлов вручную (после массовых изменений).</summary>
    public void Refresh()
    {
        // Same sequence as EndUpdate, but it leaves the _updating flag as it is.
        CleanupIds();
        RebuildVisible();
        ScrollsValidate();
        Invalidate( 0, false, false );
    }

    // ── Внутренняя логика ─────────────────────────────────────────────────────

    /// <summary>
    /// Принудительный проход — строит плоский список только видимых узлов.
    /// Состояние (Expanded/Selected) переносится из HashSet в узлы.
    /// </summary>
    private void RebuildVisible()
    {
        _visibleNodes.Clear();
        foreach (uiTreeNode child in _root.Children)
            AddVisible( child );
    }

    /// <summary>
    /// Example: if A is expanded with children A1 and A2 and B is collapsed, the list becomes A,
    /// A1, A2, B, and B's children are skipped.
    /// </summary>
    private void AddVisible( uiTreeNode node )
    {
        _visibleNodes.Add( node );

        // Writing the flag back lets PaintNode and the Left and Right keys read node.IsExpanded
        // instead of querying the set.
        bool exp = _expandedIds.Contains( node.Identity );
        node.IsExpanded = exp;

        if (!exp) return;
        foreach (uiTreeNode child in node.Children)
            AddVisible( child );
    }

    /// <summary>Удаляет из состояния идентификаторы узлов, которых больше нет в дереве.</summary>
    private void CleanupIds()
    {
        // Gathers every identity below the root, excluding the root's own, and the intersections
        // then keep only ids still present in the tree.
        var existing = new HashSet<string>();
        CollectIds( _root, existing );
        _expandedIds.IntersectWith( existing );
        _selectedIds.IntersectWith( existing );
        if (_focusedId != null && !existing.Contains( _focusedId ))
            _focusedId = null;
    }

    /// <summary>
    /// Recursion depth equals tree depth, and every node is visited, so the cost grows with the
    /// whole tree and not just the visible rows.
    /// </summary>
    private static void CollectIds( uiTreeNode node, HashSet<string> result )
    {
        foreach (uiTreeNode child in node.Children)
        {
            result.Add( child.Identity );
            CollectIds( child, result );
        }
    }

    private float scrollOffset => ScrollOffsetY;
    /// <summary>
    /// Evaluated through ParseValue on every access rather than cached.
    /// </summary>
    private float RowHeight => ParseValue( "1h" );
    private float IndentWidth => ParseValue( "0.8h" );
    private float PaddingLeft => 6f;

    /// <summary>Все выбранные узлы.</summary>
    public List<uiTreeNode> SelectedNodes
    {
        get
        {
            // Order follows HashSet enumeration, not row order, and each id costs a full
            // depth-first search; ids no longer in the tree are skipped.
            var result = new List<uiTreeNode>();
            foreach (string id in _selectedIds)
            {
                uiTreeNode? node = FindNode( id );
                if (node != null) result.Add( node );
            }
            return result;
        }
    }

    /// <summary>Первый выбранный узел, или null.</summary>
    public uiTreeNode? SelectedNode => SelectedNodes.Count > 0 ? SelectedNodes[0] : null;

    /// <summary>Узел с фокусом (для клавиатурной навигации).</summary>
    public uiTreeNode? FocusedNode => _focusedId == null ? null : FindNode( _focusedId );

    /// <summary>Сбрасывает все выделения.</summary>
    public void ClearSelection()
    {
        _selectedIds.Clear();
        Invalidate( 0, false, false );
    }

    /// <summary>Устанавливает выделение на конкретный узел (без события SelectionChanged).</summary>
    public void SelectNode( string identity )
    {
        // Ancestors are not expanded, so for a hidden node FindIndex gives -1 and EnsureVisible
        // does nothing; the id is stored even if no node has it.
        _selectedIds.Clear();
        _selectedIds.Add( identity );
        _focusedId = identity;
        _anchorId = identity;
        EnsureVisible( _visibleNodes.FindIndex( n => n.Identity == identity ) );
        Invalidate( 0, false, false );
    }

    /// <summary>
    /// Опрашивает дерево рекурсивно и возвращает ссылку на узел, если он найден, 
    /// иначе null
    /// </summary>
    public uiTreeNode? FindNode( string identity )
    {
        // Depth-first search from the root's children, returning the first match; the root itself
        // is never returned.
        return FindNodeRec( _root, identity );
    }

    private static uiTreeNode? FindNodeRec( uiTreeNode node, string identity )
    {
        foreach (uiTreeNode child in node.Children)
        {
            if (child.Identity == identity)
                return child;
            uiTreeNode? found = FindNodeRec( child, identity );
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Разворачивает узел по идентификатору.</summary>
    public void ExpandNode( string identity )
    {
        uiTreeNode? node = FindNode( identity );
        // Unknown ids and leaves are ignored, so this path never puts a leaf into _expandedIds.
        if (node == null || !node.HasChildren) return;

        _expandedIds.Add( identity );
        if (!_updating)
        {
            RebuildVisible();
            ScrollsValidate();
            Invalidate( 0, false, false );
        }
    }

    /// <summary>Сворачивает узел по идентификатору.</summary>
    public void CollapseNode( string identity )
    {
        // Removing an absent id is harmless, so no lookup is done here.
        _expandedIds.Remove( identity );
        if (!_updating)
        {
            RebuildVisible();
            ScrollsValidate();
            Invalidate( 0, false, false );
        }
    }

    /// <summary>Разворачивает все узлы.</summary>
    public void ExpandAll()
    {
        // ExpandAllRec adds only nodes that have children, so leaves never enter the set.
        ExpandAllRec( _root );
        if (!_updating)
        {
            RebuildVisible();
            ScrollsValidate();
            Invalidate( 0, false, false );
        }
    }

    /// <summary>Сворачивает все узлы.</summary>
    public void CollapseAll()
    {
        _expandedIds.Clear();
        if (!_updating)
        {
            RebuildVisible();
            ScrollsValidate();
            Invalidate( 0, false, false );
        }
    }

    /// <summary>Разворачивает все ветви до указанного узла.</summary>
    public void ExpandTo( string identity )
    {
        uiTreeNode? node = FindNode( identity );
        if (node == null) return;

        // Adds every ancestor except the root and leaves the target itself as it is; for Root > A
        // > B > C, ExpandTo(C) adds B and then A.
        uiTreeNode? current = node.Parent;
        while (current != null && current.Parent != null) // не трогаем root
        {
            _expandedIds.Add( current.Identity );
            current = current.Parent;
        }

        if (!_updating)
        {
            RebuildVisible();
            ScrollsValidate();
            Invalidate( 0, false, false );
        }
    }

    /// <summary>Сохраняет состояние дерева (scroll, expanded, selected).</summary>
    public uiTreeState SaveState()
    {
        // Ids are copied one by one into the state's own collections, so later expand or select
        // calls do not alter the saved state.
        var state = new uiTreeState { ScrollOffset = ScrollOffsetY };
        foreach (string id in _expandedIds) state.Expanded.Add( id );
        foreach (string id in _selectedIds) state.Selected.Add( id );
        return state;
    }

    /// <summary>Восстанавливает состояние дерева.</summary>
    public void RestoreState( uiTreeState state )
    {
        // Expanded ids are merged into the current set, while selection is replaced; in both, ids
        // with no node in the tree are skipped.
        foreach (string id in state.Expanded)
            if (FindNode( id ) != null) _expandedIds.Add( id );

        _selectedIds.Clear();
        foreach (string id in state.Selected)
            if (FindNode( id ) != null) _selectedIds.Add( id );

        RebuildVisible();
        ScrollsValidate();

        // Clamps the saved offset to the new content; content 800 and view 300 give a maximum of
        // 500, so a saved 650 becomes 500.
        float maxScroll = Math.Max( 0, ScrollContentHeight - Height.Size );
        ScrollOffsetY = Math.Min( state.ScrollOffset, maxScroll );
        Invalidate( 0, false, false );
    }

    private void ExpandAllRec( uiTreeNode node )
    {
        foreach (uiTreeNode child in node.Children)
        {
            if (child.HasChildren) _expandedIds.Add( child.Identity );
            ExpandAllRec( child );
        }
    }

    public event EventHandler<DrawNodeEventArgs>? DrawNode;
    public event EventHandler<TreeNodeClickEventArgs>? NodeClick;
    public event EventHandler? SelectionChanged;

    // ── PostPaint ─────────────────────────────────────────────────────────────

    protected override void PostPaint( SKCanvas c )
    {
        base.PostPaint( c );

        if (_visibleNodes.Count == 0) return;

        float w = Width.Size;
        float h = Height.Size;
        float rowH = RowHeight;
        // Example: offset 45, rowH 20 and h 100 give firstRow 2, drawn at y = -5, and lastRow 145
        // / 20 = 7, clamped to the last index.
        int firstRow = Math.Max( 0, (int)(scrollOffset / rowH) );
        int lastRow = Math.Min( _visibleNodes.Count - 1, (int)( ( scrollOffset + h ) / rowH ) );

        uiFont font = Style.Theme.Font;
        // Font is read from the theme on each paint, so a theme change applies to the next frame.
        _fgPaint.Typeface = font.NativeFont.Typeface;
        _fgPaint.TextSize = font.NativeFont.Size;

        for (int i = firstRow; i <= lastRow; i++)
        {
            uiTreeNode node = _visibleNodes[i];
            float y = i * rowH - scrollOffset;
            var bounds = new SKRect( 0, y, w, y + rowH );
            bool sel = _selectedIds.Contains( node.Identity );
            bool foc = node.Identity == _focusedId;
            bool hover = i == _hoveredIndex;

            PaintNode( c, node, bounds, sel, foc, hover, i, font );
        }
    }

    private void PaintNode( SKCanvas c, uiTreeNode node, SKRect bounds,
                            bool isSelected, bool isFocused, bool isHovered, int rowIdx, uiFont font )
    {
        // Selection wins over hover, and hover wins over the odd/even stripe, where odd row
        // indices get the alternate colour.
        SKColor rowBg = isSelected ? ColorRowSelected :
                        isHovered ? ColorRowHover :
                        ( rowIdx % 2 == 1 ? ColorRowAlternate : ColorRowBackground );

        _bgPaint.Color = rowBg;
        c.DrawRect( bounds, _bgPaint );

        if (isFocused)
        {
            _borderPaint.Color = ColorFocusBorder;
            // The half-unit inset puts the 1-unit stroke fully inside the row rather than split
            // across its edge.
            c.DrawRect( new SKRect( bounds.Left + 0.5f, bounds.Top + 0.5f,
                                          bounds.Right - 0.5f, bounds.Bottom - 0.5f ), _borderPaint );
        }

        // Text starts at startX, and the expand triangle is drawn to the left of it, inside the
        // indent.
        float indent = ( node.Level + 1 ) * IndentWidth;
        float startX = PaddingLeft + indent;

        // Треугольник раскрытия (отступ одинаков и для узлов без детей)
        if (node.HasChildren)
        {
            // Triangle size is a fixed fraction of row height; with a height of 21, sz is 6 and
            // the triangle spans startX - 12 to startX - 6.
            float sz = bounds.Height / 3.5f;
            float tx = startX - sz - 6f;
            float ty = bounds.MidY - sz / 2f;
            _trianglePaint.Color = ColorTriangle;

            _trianglePath.Reset();
            // Expanded draws a downward-pointing triangle, and collapsed draws one pointing right.
            if (node.IsExpanded)
            {
                _trianglePath.MoveTo( tx, ty );
                _trianglePath.LineTo( tx + sz, ty );
                _trianglePath.LineTo( tx + sz / 2, ty + sz );
            }
            else
            {
                _trianglePath.MoveTo( tx, ty );
                _trianglePath.LineTo( tx + sz, ty + sz / 2 );
                _trianglePath.LineTo( tx, ty + sz );
            }
            _trianglePath.Close();
            c.DrawPath( _trianglePath, _trianglePaint );
        }

        SKColor foreColor = isSelected ? ColorForeSelected : ColorForeground;

        // A subscribed handler replaces the default caption drawing entirely and gets the same
        // colours the default path would use.
        if (DrawNode != null)
        {
            _cachedDrawArgs.Canvas = c;
            _cachedDrawArgs.Bounds = bounds;
            _cachedDrawArgs.Node = node;
            _cachedDrawArgs.IsSelected = isSelected;
            _cachedDrawArgs.IsFocused = isFocused;
            _cachedDrawArgs.IsHovered = isHovered;
            _cachedDrawArgs.ForeColor = foreColor;
            _cachedDrawArgs.BackColor = rowBg;
            _cachedDrawArgs.CurrentX = startX;
            _cachedDrawArgs.Font = font;
            c.Save();
            // Clipping from startX keeps handler drawing out of the indent and triangle area;
            // Save/Restore removes the clip before the next row.
            c.ClipRect( new SKRect( startX, bounds.Top, bounds.Right, bounds.Bottom ) );
            DrawNode( this, _cachedDrawArgs );
            c.Restore();
        }
        else
        {
            if (!string.IsNullOrEmpty( node.Caption ))
            {
                _fgPaint.Color = foreColor;
                // Baseline is placed from the font size alone, about half a size below the row
                // middle.
                float textY = bounds.MidY + font.NativeFont.Size / 2 - 2;
                c.DrawText( node.Caption, startX, textY, _fgPaint );
            }
        }
    }

    // ── Hover ─────────────────────────────────────────────────────────────────
    private int _hoveredIndex = -1;

    public override void Move( uiEvent_Move evt, ref bool handled )
    {
        float y = evt.EndPosition.Y;
        // Pointer outside the control's height, or below the last row, gives -1, which clears the
        // hover highlight.
        int newHover = y >= 0 && y < Height.Size
            ? (int)( ( y + scrollOffset ) / RowHeight )
            : -1;

        if (newHover >= _visibleNodes.Count) newHover = -1;
        // Repaint happens only when the hovered row changes, not on every move.
        if (newHover != _hoveredIndex)
        {
            _hoveredIndex = newHover;
            Invalidate( 0, false, false );
        }
    }

    // ── Клавиатура ────────────────────────────────────────────────────────────

    public override void Touch( uiEvent_Touch evt, ref bool handled )
    {
        IsFocused = true;
    }

    public override void Click( uiEvent_Click evt, ref bool handled )
    {
        // Только левая кнопка мыши или тач (чтобы не ловить правый клик/контекстное меню)
        if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger)
            return;

        float y = evt.Point.Y;
        float x = evt.Point.X;

        // Вычисляем строку
        int rowIdx = (int)( ( y + scrollOffset ) / RowHeight );
        if (rowIdx < 0 || rowIdx >= _visibleNodes.Count) return;

        uiTreeNode node = _visibleNodes[rowIdx];

        // Определяем клик по треугольнику раскрытия
        float triangleSz = RowHeight / 3.5f;
        float indent = ( node.Level + 1 ) * IndentWidth;
        // Same geometry as PaintNode uses for the triangle, with bounds.Height replaced by
        // RowHeight, which is the row's height there.
        float triangleX = PaddingLeft + indent - triangleSz - 6f;

        // The hit box is widened by 4 on each side of the triangle; a toggle leaves selection
        // alone and raises no NodeClick.
        if (node.HasChildren && x >= triangleX - 4 && x < triangleX + triangleSz + 4)
        {
            ToggleExpand( node );
            handled = true;
            return;
        }

        // Клик по строке — выделение
        {
            // Обычный клик — снимаем выделение со всех, выделяем кликнутый
            _selectedIds.Clear();
            _selectedIds.Add( node.Identity );
            _focusedId = node.Identity;
            _anchorId = node.Identity;

            // Raised even when the clicked node was already the only selection.
            SelectionChanged?.Invoke( this, EventArgs.Empty );
        }

        // Fired after selection and focus are updated, so a handler reading SelectedNode sees the
        // clicked node.
        NodeClick?.Invoke( this, new TreeNodeClickEventArgs { Node = node, Source = evt.Source } );
        Invalidate( 0, false, false );
        handled = true;
    }

    public override void KeyPress( uiKeyInfo keyInfo, EventParams prms )
    {
        if (prms.Handled || _visibleNodes.Count == 0) return;

        // -1 when nothing has focus or the focused node is hidden under a collapsed parent.
        int focusIdx = _focusedId != null
            ? _visibleNodes.FindIndex( n => n.Identity == _focusedId )
            : -1;

        int newIdx = focusIdx;
        // One row less than fits in the view, at least 1; a view of 300 with rows of 20 gives 15 -
        // 1 = 14.
        int pageSize = Math.Max( 1, (int)( ScrollViewHeight / RowHeight ) - 1 );
        uiTreeNode? focused = focusIdx >= 0 ? _visibleNodes[focusIdx] : null;

        switch (keyInfo.KeyCode)
        {
            // ── Навигация ──────────────────────────────────────────────────
            case uiKeys.Up:
                // With no focus (-1), Up leaves newIdx at -1 and nothing is applied, while Down
                // moves to row 0.
                if (focusIdx > 0) newIdx = focusIdx - 1;
                prms.Handled = true;
                break;

            case uiKeys.Down:
                if (focusIdx < _visibleNodes.Count - 1) newIdx = focusIdx + 1;
                prms.Handled = true;
                break;

            case uiKeys.Home:
                newIdx = 0;
                prms.Handled = true;
                break;

            case uiKeys.End:
                newIdx = _visibleNodes.Count - 1;
                prms.Handled = true;
                break;

            case uiKeys.PageUp:
                // With no focus, PageUp lands on row 0 and PageDown on pageSize - 1, limited by
                // the row count.
                newIdx = Math.Max( 0, focusIdx - pageSize );
                prms.Handled = true;
                break;

            case uiKeys.PageDown:
                newIdx = Math.Min( _visibleNodes.Count - 1, focusIdx + pageSize );
                prms.Handled = true;
                break;

            // ── Раскрытие / свертывание ────────────────────────────────────
            case uiKeys.Left:
                if (focused != null)
                {
                    // An expanded node collapses first; otherwise focus moves to the parent, whose
                    // row is visible because the child's is, unless the parent is the root.
                    if (focused.IsExpanded && focused.HasChildren)
                        ToggleExpand( focused );
                    else if (focused.Parent != null && focused.Parent != _root)
                        newIdx = _visibleNodes.FindIndex( n => n.Identity == focused.Parent.Identity );
                }
                prms.Handled = true;
                break;

            case uiKeys.Right:
                if (focused != null && focused.HasChildren)
                {
                    // First press expands; the next moves to the first child, which AddVisible has
                    // placed directly after its parent.
                    if (!focused.IsExpanded)
                        ToggleExpand( focused );
                    else
                        newIdx = _visibleNodes.FindIndex( n => n.Identity == focused.Children[0].Identity );
                }
                prms.Handled = true;
                break;

            case uiKeys.Space:
                if (focused != null && focused.HasChildren)
                    ToggleExpand( focused );
                prms.Handled = true;
                // Returns before the selection block, so focus and selection stay unchanged.
                return;

            // ── Прочие ─────────────────────────────────────────────────────
            case uiKeys.RightAlt:
            case uiKeys.Function:
            case uiKeys.Menu:
            case uiKeys.RightControl:
            case uiKeys.Insert:
            case uiKeys.Delete:
                // These keys, and every key in default, leave prms.Handled unset so other handlers
                // can use them.
                return;

            default:
                return;
        }

        // Применяем новое выделение
        if (newIdx >= 0 && newIdx < _visibleNodes.Count)
        {
            uiTreeNode newNode = _visibleNodes[newIdx];
            _focusedId = newNode.Identity;

            // Shift extends from the anchor, adding to the current selection when Ctrl is also
            // held; Ctrl alone moves only focus and keeps selection.
            if (keyInfo.IsShift && _anchorId != null)
            {
                // Range-выделение
                SelectRange( _anchorId, _focusedId, additive: keyInfo.IsCtrl );
            }
            else if (!keyInfo.IsCtrl)
            {
                // Обычная навигация — заменяем выделение
                _selectedIds.Clear();
                _selectedIds.Add( _focusedId );
                _anchorId = _focusedId;
            }

            SelectionChanged?.Invoke( this, EventArgs.Empty );
            EnsureVisible( newIdx );
            Invalidate( 0, false, false );
        }
    }

    private void ToggleSelected( string id )
    {
        if (_selectedIds.Contains( id ))
            _selectedIds.Remove( id );
        else
            _selectedIds.Add( id );
    }


    /// <summary>Выделяет диапазон узлов от fromId до toId.</summary>
    private void SelectRange( string fromId, string toId, bool additive )
    {
        // Indices come from the visible rows, so hidden descendants between the two ends are not
        // selected; anchor row 3 and focus row 7 select rows 3 to 7.
        int fromIdx = _visibleNodes.FindIndex( n => n.Identity == fromId );
        int toIdx = _visibleNodes.FindIndex( n => n.Identity == toId );

        // If either end is hidden or gone, the selection is left untouched.
        if (fromIdx < 0 || toIdx < 0) return;

        if (!additive)
            _selectedIds.Clear();

        int min = Math.Min( fromIdx, toIdx );
        int max = Math.Max( fromIdx, toIdx );
        for (int i = min; i <= max; i++)
            _selectedIds.Add( _visibleNodes[i].Identity );
    }

    private void ToggleExpand( uiTreeNode node )
    {
        if (!node.HasChildren) return;

        // Flipping only the id set is enough, because the rebuild below rewrites IsExpanded for
        // every visible node.
        if (_expandedIds.Contains( node.Identity ))
            _expandedIds.Remove( node.Identity );
        else
            _expandedIds.Add( node.Identity );

        // node.IsExpanded обновится в RebuildVisible → AddVisible
        RebuildVisible();
        ScrollsValidate();
        Invalidate( 0, false, false );
    }

    // ── Helpers ───────────────────────────────────────────────────────────────


    private void EnsureVisible( int rowIdx )
    {
        // Scrolls the minimum needed; with rows of 20 and a view from 0 to 150, row 10 ends at
        // 220, so the offset becomes 70.
        if (rowIdx < 0 || rowIdx >= _visibleNodes.Count) return;
        float rowY = rowIdx * RowHeight;
        float rowBot = rowY + RowHeight;
        float viewTop = scrollOffset;
        float viewBottom = scrollOffset + ScrollViewHeight;

        if (rowY < viewTop)
            ScrollOffsetY = rowY;
        else if (rowBot > viewBottom)
            ScrollOffsetY = rowBot - ScrollViewHeight;
    }
}

/// <summary>
/// Month grid of 6 rows by 7 columns with a weekday header strip on top; gridStart is the date in
/// the top-left cell.
/// </summary>
internal class uiCalendarGrid : uiObject
{
    /// <summary>
    /// Always day 1 of a month, so year and month comparisons against it are enough.
    /// </summary>
    public DateTime DisplayedMonth { get; private set;} = new(DateTime.Today.Year, DateTime.Today.Month, 1 );
    /// <summary>
    /// Setting this directly neither repaints nor changes the displayed month.
    /// </summary>
    public DateTime SelectedDay { get; set;} = DateTime.Today;
    public event Action<DateTime>? OnDayPicked;

    public uiCalendarGrid( string? classes = null, uiStyle? style = null ) : base( classes, style )
    {
        // Computed here because the field would otherwise be DateTime.MinValue until the month is
        // first set.
        RecomputeGridStart();
    }

    public void SetMonth(DateTime month)
    {
        DisplayedMonth = new DateTime(month.Year, month.Month, 1);
        RecomputeGridStart();
        Invalidate(0, false, false);
    }

    private void RecomputeGridStart()
    {
        DateTime first = new(DisplayedMonth.Year, DisplayedMonth.Month, 1);
        var fdow = System.Globalization.CultureInfo.CurrentCulture
                   .DateTimeFormat.FirstDayOfWeek;
        // Days back from the 1st to the culture's first weekday; a Sunday 1st (0) with Monday
        // first (1) gives (0 - 1 + 7) % 7 = 6, and the +7 keeps it non-negative.
        int shift = ((int)first.DayOfWeek - (int)fdow + 7) % 7;
        gridStart = first.AddDays(-shift);
    }
    
    public override void Animate( uiAnimationContext ac )
    {
        base.Animate(ac);

        // Hover is computed in PostPaint from the mouse position, so repainting on each tick while
        // the pointer is over keeps the highlight under it.
        if (IsMouseOver)    
        {
            Invalidate(0, false, false);
        }
    }

    private DateTime gridStart;

    public override void Click(uiEvent_Click evt, ref bool handled)
    {
        // The base handler runs before the source filter, so it sees right clicks too.
        base.Click(evt, ref handled);

        // Только левая кнопка мыши или тач (чтобы не ловить правый клик/контекстное меню)
        if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger)
            return;

        // Попадание по дню сетки.
        var rect = GetClientRect();            
        float headerH = ComputeHeaderHeight( rect );
        float cw = rect.Width / 7f;
        float ch = ( rect.Height - headerH ) / 6f;
        // Clicks on the header strip pick nothing.
        if (evt.Point.Y < rect.Top + headerH) return;
        int col = (int)( ( evt.Point.X - rect.Left ) / cw );
        int row = (int)( ( evt.Point.Y - rect.Top - headerH ) / ch );
        // Points on or beyond the right or bottom edge give column 7 or row 6 and are rejected.
        if (col < 0 || col > 6 || row < 0 || row > 5) return;
        DateTime picked = gridStart.AddDays( row * 7 + col );
        SelectedDay = picked;
        // A day from the previous or next month switches the view to that month and recomputes the
        // grid around it.
        if (picked.Year != DisplayedMonth.Year || picked.Month != DisplayedMonth.Month)
        {
            DisplayedMonth = new DateTime( picked.Year, picked.Month, 1 );
            RecomputeGridStart();
        }
        // Raised after SelectedDay and the displayed month are updated.
        OnDayPicked?.Invoke( picked );
        handled = true;
        Invalidate( 0, false, false );
    }

    private float ComputeHeaderHeight( SKRect rect )
    {
        // Высота заголовка (дни недели) — 13 % высоты календаря.
        return rect.Height * 0.13f;
    }

    protected override void PostPaint( SKCanvas c )
    {
        base.PostPaint( c );

        SKRect rect = GetClientRect();
        // Zero or negative size would give zero-sized cells, so nothing is drawn.
        if (rect.Width <= 0 || rect.Height <= 0) return;

        float headerH = ComputeHeaderHeight( rect );
        float cellW = rect.Width / 7f;
        float cellH = ( rect.Height - headerH ) / 6f;
        // Day font is 45% of the smaller cell side, so digits fit both narrow and short cells.
        float dayFontSize = MathF.Min( cellW, cellH ) * 0.45f;                // соотносим размер шрифта с размером ячейки
        float headerFontSize = headerH * 0.55f;
        System.Globalization.CultureInfo ui = System.Globalization.CultureInfo.CurrentCulture;
        string[] dayNames = ui.DateTimeFormat.AbbreviatedDayNames;
        DayOfWeek firstDow = ui.DateTimeFormat.FirstDayOfWeek;

        // Получаем данные из темы.
        var th = Style.Theme;
        var colBtn = th.Color_ButtonBackground;
        var colBorder = SKColors.Black;
        var colDayOther = new SKColor( 180, 180, 180 );
        var colToday = new SKColor( 255, 235, 200 );
        var colSelBg = th.Color_ButtonBackground;
        var colSelText = SKColors.White;
        var colHover = new SKColor( 230, 240, 250 );
        var colGridLine = new SKColor( 220, 220, 220 );


        using (var paint = new SKPaint { IsAntialias = true, Color = colBtn, Style = SKPaintStyle.Fill })
        using (var font = new SKFont { Size = headerFontSize, Embolden = true })
        {
            // Дни недели (фиксированно в верхней части компонента)
            for (int i = 0; i < 7; i++)
            {
                // Wraps around the week; with Monday first, i = 6 gives (1 + 6) % 7 = 0, so Sunday
                // ends the row.
                DayOfWeek dow = (DayOfWeek)( ( (int)firstDow + i ) % 7 );
                // AbbreviatedDayNames is indexed by DayOfWeek, Sunday first, which is why the
                // rotated dow is used as the index.
                string label = Capitalize( dayNames[(int)dow] );
                float cx = rect.Left + i * cellW + cellW / 2;
                float cy = rect.Top + headerH * 0.7f;
                DrawCenteredText( c, label, cx, cy, font, paint );
            }
            // горизонтальная линия под заголовком
            using (var lp = new SKPaint { Color = colGridLine, IsStroke = true, StrokeWidth = 1, IsAntialias = true })
                c.DrawLine( rect.Left, rect.Top + headerH, rect.Right, rect.Top + headerH, lp );
        }

        // Сетка дней.
        var today = DateTime.Today;
        // Null when the pointer is outside, so no cell is highlighted.
        var hoverOrNull = IsMouseOver ? MousePositionLocal : (SKPoint?)null;

        using (var fillPaint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill })
        using (var textPaint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill })
        using (var font = new SKFont { Size = dayFontSize })
        {
            for (int row = 0; row < 6; row++)
            {
                for (int col = 0; col < 7; col++)
                {
                    // Вычисляем индекс, дату и координаты ячейки.
                    var date = gridStart.AddDays( row * 7 + col );
                    bool inMonth = date.Month == DisplayedMonth.Month && date.Year == DisplayedMonth.Year;
                    // Both sides are midnight dates from AddDays on a day-1 date and
                    // DateTime.Today, so plain equality works.
                    bool isToday = date == today;
                    bool isSelected = date.Date == SelectedDay.Date;

                    var cell = new SKRect(
                        rect.Left + col * cellW,
                        rect.Top + headerH + row * cellH,
                        rect.Left + ( col + 1 ) * cellW,
                        rect.Top + headerH + ( row + 1 ) * cellH );

                    bool isHover = hoverOrNull.HasValue && cell.Contains( hoverOrNull.Value );

                    // Фоновая подложка.
                    if (isSelected)
                    {
                        fillPaint.Color = colSelBg;
                        c.DrawRoundRect( Inset( cell, 2 ), 4, 4, fillPaint );
                    }
                    else if (isToday)
                    {
                        fillPaint.Color = colToday;
                        c.DrawRoundRect( Inset( cell, 2 ), 4, 4, fillPaint );
                    }
                    else if (isHover)
                    {
                        fillPaint.Color = colHover;
                        c.DrawRoundRect( Inset( cell, 2 ), 4, 4, fillPaint );
                    }

                    // Selected cells use white text; other cells use black for the displayed month
                    // and colDayOther for leading and trailing days.
                    textPaint.Color = isSelected ? colSelText : ( inMonth ? colBorder : colDayOther );
                    // Lowering the baseline by 0.35 of the font size roughly centres the digits
                    // vertically in the cell.
                    DrawCenteredText( c, date.Day.ToString(), cell.MidX, cell.MidY + dayFontSize * 0.35f, font, textPaint );
                }
            }
        }
    }

    private static SKRect Inset( SKRect r, float by )
        => new( r.Left + by, r.Top + by, r.Right - by, r.Bottom - by );

    private static void DrawCenteredText( SKCanvas c, string txt, float cx, float baselineY,
                                          SKFont font, SKPaint paint )
    {
        // Measures the text and shifts left by half its width, then draws left-aligned, which
        // centres it on cx.
        float width = font.MeasureText( txt );
        c.DrawText( txt, cx - width / 2, baselineY, SKTextAlign.Left, font, paint );
    }

    /// <summary>
    /// Only the first character is upper-cased, using the current culture; null or empty is
    /// returned as is.
    /// </summary>
    private static string Capitalize( string s )
        => string.IsNullOrEmpty( s ) ? s : char.ToUpper( s[0] ) + s.Substring( 1 );
}
