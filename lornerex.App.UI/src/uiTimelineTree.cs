/*
 * Draws a collapsible tree of nodes inside a timeline control and routes clicks and mouse moves
 * back into it. Each paint walks the root nodes top to bottom, passing a running top coordinate by
 * reference so each node's head, open body and foot stack under the previous one. Each node
 * records those vertical bands, and later clicks and moves are matched against them, so hit
 * testing reflects the last paint. The open state lives in each node's open button, and SaveState
 * and LoadState carry it across rebuilds keyed by dotted ID paths, with the selection restored by
 * ID.
 */
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// The paint context type is a generic parameter so that Node subclasses receive their own context
/// type in every hook.
/// </summary>
public class uiTimelineTree<TPaintContext> : uiTimeline where TPaintContext : uiTimeline.TimelinePaintContext
{
    /// <summary>
    /// One tree entry: a caption line (head), children painted only while open (body), and a foot.
    /// Subclasses override the Paint, Click and Touch hooks to draw timeline content in the same
    /// bands.
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Matched by FindByID and SelectNodeByID and used as one segment of FullPath; an empty or
        /// whitespace ID appears as "*" in the path.
        /// </summary>
        public virtual string ID { get; } = "";

        public List<Node> Children { get; } = [];
        
        /// <summary>
        /// Both lists are replaced in CreateButtons, which the constructor calls. Left buttons flow
        /// rightward from the caption rectangle; right buttons flow leftward from the client edge.
        /// </summary>
        protected Buttons LeftButtons = new(false);
        protected Buttons RightButtons = new(true);

        public SKColor HeadBackColor { get; set; } = SKColors.Black.WithAlpha(64);
        public SKColor HeadCaptionForeColor { get; set; } = SKColors.White;
        public SKColor HeadCaptionBackColor { get; set; } = SKColors.Navy;
        public SKColor HeadCaptionSelectedForeColor { get; set; } = SKColors.Yellow;
        public SKColor HeadCaptionSelectedBackColor { get; set; } = SKColors.Blue;

        /// <summary>
        /// The node is not added to the parent's Children here; the caller adds it to Children or
        /// to the tree's Nodes itself.
        /// </summary>
        public Node(Node parent = null) 
        {
            Parent = parent;
            CreateButtons();
        }

        public Node Parent { get; }
        public Node Root => Parent == null ? this : Parent.Root;

        /// <summary>
        /// Example: root "a" gives ".a", its child "b" gives ".a.b", and a child of that with an
        /// empty ID gives ".a.b.*". Siblings with equal IDs share a path and therefore share saved
        /// open state.
        /// </summary>
        public string FullPath
        {
            get
            {
                var path = "";
                if (Parent != null)
                    path = Parent.FullPath;
                
                if (!string.IsNullOrWhiteSpace(ID))
                    return path + "." + ID;
                else
                    return path + ".*";
            }
        }

        /// <summary>
        /// Opens this node and every ancestor so the node is reached when painting; its children
        /// keep their state.
        /// </summary>
        public void ExpandPath()
        {
            IsOpened = true;
            if (Parent != null)
                Parent.ExpandPath();
        }

        /// <summary>
        /// The base version only forwards obj to the children; overrides decide how to react to it.
        /// </summary>
        public virtual void ExpandObject(object obj)
        {
            foreach (var i in Children)
                i.ExpandObject(obj);
        }

        /// <summary>
        /// Closes the whole subtree, whereas ExpandPath only goes upward.
        /// </summary>
        public void Collapse()
        {
            IsOpened = false;
            foreach (var i in Children)
                i.Collapse();
        }

        /// <summary>
        /// Pre-order depth-first search: this node is checked before its children in list order,
        /// the first match is returned, and null if none.
        /// </summary>
        public Node FindByID(string id)
        {
            if (ID == id)
                return this;

            foreach (var i in Children)
            {
                var node = i.FindByID(id);
                if (node != null)
                    return node;
            }

            return null;
        }

        public string Caption { get; set; }

        protected Button ButOpen { get; private set; }

        /// <summary>
        /// Overrides that call the base get the open button first in the left row. Both lists are
        /// rebuilt here, so buttons added to them earlier are dropped.
        /// </summary>
        protected virtual void CreateButtons()
        {
            LeftButtons = new Buttons(false);
            RightButtons = new Buttons(true);
            
            ButOpen = new Button();
            // A click only flips IsChecked; the new state shows on the next paint.
            ButOpen.Click = () =>
                            {
                                ButOpen.IsChecked = !ButOpen.IsChecked;
                            };

            LeftButtons.AddButton(ButOpen);
        }

        /// <summary>
        /// Reads as closed while the open button is hidden, even if it is checked. Hidden-button
        /// nodes are therefore not painted open, not hit-tested in their body and not saved as
        /// opened. The setter changes only the checked flag.
        /// </summary>
        public bool IsOpened
        {
            get => ButOpen.IsChecked && ButOpen.IsVisible;
            set => ButOpen.IsChecked = value;
        }

        /// <summary>
        /// The default head is one translucent line across the full client width, ignoring the
        /// indentation. It must advance top by the height it used, because Paint records the head
        /// band from top.
        /// </summary>
        protected virtual void PaintHead(TPaintContext ctx, float left, SKRect captionRect, ref float top)
        {
            ctx.FillRectangle(HeadBackColor,
                              ctx.ClientRect.Left, top, ctx.ClientRect.Width, ctx.LineHeight);

            top += ctx.LineHeight;
        }

        /// <summary>
        /// Children are indented one LineHeight per level and share the running top, so they stack
        /// below each other.
        /// </summary>
        protected virtual void PaintBody(TPaintContext ctx, float left, ref float top)
        {
            foreach (var i in Children)
                i.Paint(ctx, left + ctx.LineHeight, ref top);
        }

        /// <summary>
        /// Empty by default; an override that draws must advance top so the foot band is recorded.
        /// </summary>
        protected virtual void PaintFoot(TPaintContext ctx, float left, ref float top)
        {
            
        }
        
        /// <summary>
        /// Width is one LineHeight per left button. When there is a caption, it adds the text width
        /// plus half a line of gap on each side. Example: LineHeight 20, one button and text 50
        /// wide give 20 + 20 + 50 = 90.
        /// </summary>
        protected virtual SKRect MeasureCaption(TPaintContext ctx, float left, float top)
        {
            float width = LeftButtons.MeasureWidth(ctx);
            
            if (Caption != null)
                width += ctx.LineHeight + ctx.MeasureString(Caption);
            
            return new SKRect
                   {
                       Left = left,
                       Right = left + width,
                       Top = top,
                       Bottom = top + ctx.LineHeight
                   };
        }
        
        /// <summary>
        /// Selection is detected by comparing this node by reference with the timeline's
        /// SelectedObject.
        /// </summary>
        protected virtual void PaintCaption(TPaintContext ctx, SKRect rect)
        {
            var backColor = HeadCaptionBackColor;
            var foreColor = HeadCaptionForeColor;
            
            if (ctx.Timeline.SelectedObject == this)
            {
                backColor = HeadCaptionSelectedBackColor;
                foreColor = HeadCaptionSelectedForeColor;
            }
            
            ctx.FillRectangle(backColor, rect);

            var x = rect.Left;
            // x ends one LineHeight past rect.Left for each left button, and the caption starts
            // half a line after that. Example: rect.Left 40 with one button at LineHeight 20 puts
            // the text at 70.
            LeftButtons.Paint(ctx, ref x, rect.Top);
            
            // Right buttons paint right to left from the right edge of the client area.
            var rightEdge = ctx.ClientRect.Right;
            RightButtons.Paint(ctx, ref rightEdge, rect.Top);
            
            
            if (Caption != null)
            {
                var rightX = x + ctx.LineHeight / 2;
                ctx.DrawString(rightX, rect.Top, foreColor, Caption);
            }
        }

        /// <summary>
        /// Measures the caption first because PaintHead receives the rectangle, then paints head,
        /// caption, open body and foot. The top and bottom of each band are saved for the click and
        /// touch handlers. The body band is only refreshed while open, which is why those handlers
        /// test IsOpened before using it.
        /// </summary>
        public void Paint(TPaintContext ctx, float left, ref float top)
        {
            var rect = MeasureCaption(ctx, left, top);
            
            dynamicHeadTop = top;
            PaintHead(ctx, left, rect, ref top);
            dynamicHeadBottom = top;
            PaintCaption(ctx, rect);

            if (IsOpened)
            {
                dynamicBodyTop = top;
                PaintBody(ctx, left, ref top);
                dynamicBodyBottom = top;
            }

            dynamicFootTop = top;
            PaintFoot(ctx, left, ref top);
            dynamicFootBottom = top;
        }

        /// <summary>
        /// Screen y-bounds from the latest Paint. They are all zero before the first paint, which
        /// makes every band empty.
        /// </summary>
        float dynamicHeadTop;
        float dynamicHeadBottom;
        float dynamicBodyTop;
        float dynamicBodyBottom;
        float dynamicFootTop;
        float dynamicFootBottom;

        /// <summary>
        /// Half-open test: a point on a band's bottom edge belongs to the next band, so adjacent
        /// bands never both match.
        /// </summary>
        protected bool YContains(SKPoint pt, float dynamicTop, float dynamicBottom)
        {
            return pt.Y >= dynamicTop && pt.Y < dynamicBottom;
        }

        /// <summary>
        /// Hooks with empty defaults; xTime is the time at the click's X position.
        /// </summary>
        protected virtual void HeadClick(TPaintContext ctx, SKPoint pt, DateTime xTime)
        {
        }

        protected virtual void BodyClick(TPaintContext ctx, SKPoint pt, DateTime xTime, ref Node selectedNode)
        {
            foreach (var i in Children)
                i.MouseClick(ctx, pt, xTime, ref selectedNode);
        }

        protected virtual void FootClick(TPaintContext ctx, SKPoint pt, DateTime xTime)
        {
        }

        /// <summary>
        /// Buttons are tested first, against their painted rectangles. The node claims selection
        /// when the point is anywhere in its head-to-foot span. BodyClick runs after that, so an
        /// open child that also contains the point overwrites selectedNode, and the deepest hit
        /// node wins.
        /// </summary>
        public virtual void MouseClick(TPaintContext ctx, SKPoint pt, DateTime xTime, ref Node selectedNode)
        {
            LeftButtons.MouseClick(pt);
            RightButtons.MouseClick(pt);
            
            if (YContains(pt, dynamicHeadTop, dynamicFootBottom))
                selectedNode = this;

            if (YContains(pt, dynamicHeadTop, dynamicHeadBottom))
                HeadClick(ctx, pt, xTime);

            if (IsOpened)
                if (YContains(pt, dynamicBodyTop, dynamicBodyBottom))
                    BodyClick(ctx, pt, xTime, ref selectedNode);

            if (YContains(pt, dynamicFootTop, dynamicFootBottom))
                FootClick(ctx, pt, xTime);
        }

        protected virtual void FootTouch(TPaintContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
        {
        }

        protected virtual void BodyTouch(TPaintContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
        {
            foreach (var i in Children)
                i.TouchObject(ctx, pt, timeLocal, timeUniversal);
        }

        protected virtual void HeadTouch(TPaintContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
        {
        }

        /// <summary>
        /// Uses the same band routing as MouseClick, without buttons or selection. It receives the
        /// local and UTC times under the pointer.
        /// </summary>
        public virtual void TouchObject(TPaintContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
        {
            if (YContains(pt, dynamicHeadTop, dynamicHeadBottom))
                HeadTouch(ctx, pt, timeLocal, timeUniversal);
            
            if (IsOpened)
                if (YContains(pt, dynamicBodyTop, dynamicBodyBottom))
                    BodyTouch(ctx, pt, timeLocal, timeUniversal);

            if (YContains(pt, dynamicFootTop, dynamicFootBottom))
                FootTouch(ctx, pt, timeLocal, timeUniversal);
        }
        
        /// <summary>
        /// A square toggle whose painted rectangle is kept for hit testing.
        /// </summary>
        protected class Button
        {
            public Action Click;
            public SKRect DynamicRect { get; private set; }
            public bool IsVisible { get; set; } = true;

            public bool IsChecked { get; set; }
            public uiBitmapResource ImageChecked { get; set; }
            public uiBitmapResource ImageUnchecked { get; set; }

            /// <summary>
            /// Without images, a checked button is two nested outlines and an unchecked one is an
            /// outline around a filled inner square, each inset 2 px.
            /// </summary>
            public void Paint(TPaintContext ctx, SKRect rect)
            {
                DynamicRect = rect;

                if (IsChecked)
                {
                    if (ImageChecked != null)
                        ctx.DrawImage(ImageChecked, DynamicRect);
                    else
                    {
                        ctx.DrawRectangle(SKColors.Black,
                                               rect.Left, rect.Top, rect.Width, rect.Height);                        
                        ctx.DrawRectangle(SKColors.Black, 
                                               rect.Left + 2, rect.Top + 2, rect.Width - 4, rect.Height - 4);
                    }
                }
                else
                {
                    if (ImageUnchecked != null)
                        ctx.DrawImage(ImageUnchecked, DynamicRect);
                    else
                    {
                        ctx.DrawRectangle(SKColors.Black,
                                               rect.Left, rect.Top, rect.Width, rect.Height);
                        ctx.FillRectangle(SKColors.Black, 
                                               rect.Left + 2, rect.Top + 2, rect.Width - 4, rect.Height - 4);
                    }
                }                
            }

            /// <summary>
            /// Before the first paint DynamicRect is empty and contains no point, so nothing fires.
            /// </summary>
            public void MouseClick(SKPoint p)
            {
                if (!DynamicRect.Contains(p))
                    return;
                
                if (Click != null)
                    Click();
            }
        }

        /// <summary>
        /// A row of LineHeight-sized square slots; hidden buttons still take a slot and are drawn
        /// as a dot.
        /// </summary>
        protected class Buttons
        {
            bool rigthToLeft;
            
            List<Button> Items = [];

            public Buttons(bool rightToLeft)
            {
                rigthToLeft = rightToLeft;
            }
            
            public void AddButton(Button but)
            {
                Items.Add(but);
            }

            /// <summary>
            /// Counts hidden buttons too, matching the slots Paint uses.
            /// </summary>
            public float MeasureWidth(TPaintContext ctx)
            {
                float width = 0;
                
                foreach (var i in Items)
                    width += ctx.LineHeight;

                return width;
            }

            /// <summary>
            /// x is passed by reference and left at the end of the row. Left to right, it ends past
            /// the last slot. Right to left, it ends at the left edge of the last slot, since that
            /// branch moves x before drawing. In a right-to-left row the first item sits at the far
            /// right.
            /// </summary>
            public void Paint(TPaintContext ctx, ref float x, float y)
            {
                if (!rigthToLeft)
                {
                    foreach (var i in Items)
                    {
                        SKRect rect = new();

                        rect.Left = x;
                        rect.Top = y;
                        rect.Right = x + ctx.LineHeight;
                        rect.Bottom = y + ctx.LineHeight;

                        if (i.IsVisible)
                            i.Paint(ctx, rect);
                        else
                        {
                            // Insets by a third on each side, leaving a dot one third of the line
                            // wide; LineHeight 18 gives a 6 by 6 circle.
                            var offset = ctx.LineHeight / 3f;
                            rect.Inflate(-offset, -offset);
                            ctx.FillCircle(SKColors.Black.WithAlpha(128), rect);
                        }

                        x += ctx.LineHeight;
                    }
                }
                else
                {
                    foreach (var i in Items)
                    {
                        x -= ctx.LineHeight;

                        SKRect rect = new();

                        rect.Left = x;
                        rect.Top = y;
                        rect.Right = x + ctx.LineHeight;
                        rect.Bottom = y + ctx.LineHeight;

                        if (i.IsVisible)
                            i.Paint(ctx, rect);
                        else
                        {
                            var offset = ctx.LineHeight / 3f;
                            rect.Inflate(-offset, -offset);
                            ctx.FillCircle(SKColors.Black.WithAlpha(128), rect);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Hidden buttons ignore clicks even if their previous rectangle contains the point.
            /// </summary>
            public void MouseClick(SKPoint p)
            {
                foreach (var i in Items)
                {
                    if (i.IsVisible)
                        i.MouseClick(p);
                }
            }
        }
    }

    /// <summary>
    /// Root nodes, painted in list order at left 0.
    /// </summary>
    public List<Node> Nodes { get; } = [];

    public class SelectionHighlight
    {
        public object Data { get; set; }
        public SKRect HighlightRect { get; set; }
    }
    
    /// <summary>
    /// Cleared on each routed mouse move before the nodes are touched.
    /// </summary>
    public List<SelectionHighlight> Hightlights { get; } = [];

    /// <summary>
    /// Activator.CreateInstance needs TPaintContext to have a public parameterless constructor and
    /// throws otherwise. The instance is stored in the base so the typed PaintContext property can
    /// cast it back.
    /// </summary>
    public uiTimelineTree(string classes = null, uiStyle style = null) : base(classes, style)
    {
        base.PaintContext = Activator.CreateInstance<TPaintContext>();
    }

    public TPaintContext PaintContext => (TPaintContext) base.PaintContext;

    /// <summary>
    /// Snapshot written by SaveState and applied by LoadState.
    /// </summary>
    string savedSelectionID;
    List<string> savedNodes = [];

    /// <summary>
    /// Recurses into closed nodes too, so open descendants under a closed parent are remembered.
    /// </summary>
    void SaveNodeState(Node node)
    {
        if (node.IsOpened)
            savedNodes.Add(node.FullPath);

        foreach (var i in node.Children)
            SaveNodeState(i);
    }

    /// <summary>
    /// Nodes whose path is absent are closed, so loading overwrites the open state of every node in
    /// the tree.
    /// </summary>
    void LoadNodeState(Node node)
    {
        node.IsOpened = savedNodes.Contains(node.FullPath);

        foreach (var i in node.Children)
            LoadNodeState(i);
    }
    
    /// <summary>
    /// Only the selected node's ID is kept, so the selection comes back as the first node with that
    /// ID that FindByID reaches.
    /// </summary>
    public override void SaveState()
    {
        base.SaveState();

        savedSelectionID = null;
        if (SelectedNode != null)
            savedSelectionID = SelectedNode.ID;

        savedNodes.Clear();
        foreach (var i in Nodes)
            SaveNodeState(i);
    }

    public override void LoadState()
    {
        base.LoadState();

        foreach (var i in Nodes)
            LoadNodeState(i);

        // If no node has the saved ID any more, FindByID yields null and null is passed to
        // SelectObject.
        if (savedSelectionID != null)
            SelectObject(FindByID(savedSelectionID), false);
    }

    public Node SelectedRootNode => SelectedNode == null ? null : SelectedNode.Root;
    
    /// <summary>
    /// Null when nothing is selected or the selected object is not a Node.
    /// </summary>
    public Node SelectedNode => SelectedObject as Node;

    public void ExpandObject(object obj)
    {
        foreach (var i in Nodes)
            i.ExpandObject(obj);
    }

    public void CollapseNodes()
    {
        foreach (var i in Nodes)
            i.Collapse();
    }

    public Node FindByID(string id)
    {
        foreach (var i in Nodes)
        {
            var node = i.FindByID(id);
            if (node != null)
                return node;
        }

        return null;
    }

    /// <summary>
    /// Stops descending below a matching node but keeps scanning siblings. Unlike FindByID, it
    /// therefore calls SelectObject for each matching node, in depth-first order.
    /// </summary>
    void SelectNodeByID(Node node, string id, bool raiseEvent)
    {
        if (node.ID == id)
        {
            SelectObject(node, raiseEvent);
            return;
        }
        
        foreach (var i in node.Children)
            SelectNodeByID(i, id, raiseEvent);
    }
    
    public void SelectNodeByID(string id, bool raiseEvent)
    {
        foreach (var i in Nodes)
            SelectNodeByID(i, id, raiseEvent);
    }
    
    /// <summary>
    /// The base content is painted first and advances top, so the nodes follow below it. With a
    /// context of another type, only the base part is drawn.
    /// </summary>
    protected override void PaintTimelineContent(TimelinePaintContext c, ref float top)
    {
        base.PaintTimelineContent(c, ref top);

        if (c is not TPaintContext ctx)
            return;

        foreach (var i in Nodes)
            i.Paint(ctx, 0, ref top);
    }

    /// <summary>
    /// Only left-mouse and finger clicks are routed, and for those the click is always marked
    /// handled. selectedNode starts null and is passed to SelectObject even when nothing was hit.
    /// Hit tests use the bands from the last paint.
    /// </summary>
    public override void Click(uiEvent_Click evt, ref bool handled)
    {
        base.Click(evt, ref handled);

        if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger)
            return;

        var ctx = PaintContext;
        var xTime = ctx.XToTime(evt.Point.X);

        Node selectedNode = null;
        foreach (var i in Nodes)
            i.MouseClick(ctx, evt.Point, xTime, ref selectedNode);

        SelectObject(selectedNode, true);
        handled = true;
    }

    /// <summary>
    /// Only pointer moves are routed. Each node gets the local time under the pointer and its UTC
    /// form from ctx.Utc.
    /// </summary>
    public override void Move(uiEvent_Move evt, ref bool handled)
    {
        base.Move(evt, ref handled);

        if (evt.Source != uiTouchSource.MouseMove)
            return;
        
        var ctx = PaintContext;
        var xTime = ctx.XToTime(evt.EndPosition.X);
        var xUniTime = ctx.Utc(xTime);

        Hightlights.Clear();
        foreach (var i in Nodes)
            i.TouchObject(ctx, evt.EndPosition, xTime, xUniTime);
        
        handled = true;
    }
}
