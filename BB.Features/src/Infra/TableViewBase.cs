/*
 * Base view that owns a TableNode created along with the view and lets subclasses attach it to a
 * placeholder with a binding and sizing. The node joins the scene only when one of the
 * InitializeTableNode overloads adds it to the placeholder. TableModel forwards to the node and
 * then calls OnTableModelChanged.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Infra
{
    public class TableViewBase : UiControl, ITableView
    {
        protected readonly TableNode TableNode;

        public TableViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Created in the constructor, so TableModel can be set before or after
            // InitializeTableNode.
            TableNode = new TableNode(Content.Game);
        }

        public IDataModel TableModel
        {
            get { return TableNode.DataModel; }
            set
            {
                TableNode.DataModel = value;
                OnTableModelChanged();
            }
        }

        protected void InitializeTableNode(ContainerNode tablePlaceholder, IDataViewBinding binding, ResizeMode rowResizeMode, 
            ResizeMode columnResizeMode, int rowHeight = 0, int columnWidth = 0)
        {
            TableNode.Binding = binding;
            // The node takes the placeholder's size; the width overload below replaces this
            // rectangle afterwards.
            TableNode.BoundingRect = tablePlaceholder.BoundingRect.Size().ToRectangle();
            TableNode.DefaultRowResizeMode = rowResizeMode;
            // Row height applies only with ResizeMode.None; column width below follows the same
            // rule.
            if (TableNode.DefaultRowResizeMode == ResizeMode.None)
            {
                TableNode.DefaultRowHeight = rowHeight;
            }
            TableNode.DefaultColumnResizeMode = columnResizeMode;
            if (TableNode.DefaultColumnResizeMode == ResizeMode.None)
            {
                TableNode.DefaultColumnWidth = columnWidth;
            }
            // Added last, after all settings have been applied.
            tablePlaceholder.AddChild(TableNode);
        }

        /// <summary>
        /// The tournament tabs' form: the table is requiredWidth wide less the scrollbar's width.
        /// </summary>
        protected void InitializeTableNode(ContainerNode tablePlaceholder, IDataViewBinding binding, ResizeMode rowResizeMode,
            ResizeMode columnResizeMode, float scrollbarWidth, float requiredWidth)
        {
            InitializeTableNode(tablePlaceholder, binding, rowResizeMode, columnResizeMode);
            // Example: requiredWidth 400.5 and scrollbarWidth 20 give (int)380.5 = 380, and the
            // height stays the placeholder's. Row height and column width are passed as 0 through
            // the first overload.
            TableNode.BoundingRect = new Rectangle(0, 0, (int) (requiredWidth - scrollbarWidth), TableNode.BoundingRect.Height);
        }
        
        protected virtual void OnTableModelChanged()
        { }
    }
}
