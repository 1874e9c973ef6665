/*
 * Creates a table node inside a placeholder and wraps its data model, binding and sizing. The
 * constructor builds the node through the supplied factory, sizes it to the placeholder's size,
 * adds it as a child and sets both resize modes to Fill. Setting TableModel assigns the node's
 * model, then calls the OnTableModelChanged hook for subclasses. The second class builds a plain
 * TableNode as its factory.
 */
using System;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Infra
{
    public class TableComponent<TTableNode, TDataModel> : ITableComponent<TDataModel>
        where TTableNode : TableNode
        where TDataModel : IDataModel
    {
        protected readonly ContainerNode TablePlaceholder;
        public readonly TTableNode TableNode;

        public TableComponent(ContainerNode tablePlaceholder, Func<Game, TTableNode> tableNodeFactory)
        {
            TablePlaceholder = tablePlaceholder;
            TableNode = tableNodeFactory(tablePlaceholder.Game);
            // Takes only the placeholder's size, not its position, as the node's bounds.
            TableNode.BoundingRect = tablePlaceholder.BoundingRect.Size().ToRectangle();
            tablePlaceholder.AddChild(TableNode);   
            SetResizeModes(ResizeMode.Fill, ResizeMode.Fill);
        }

        public TDataModel TableModel
        {
            // The cast assumes the node's model is a TDataModel; a model of another type set
            // directly on TableNode makes this getter fail.
            get { return (TDataModel) TableNode.DataModel; }
            set
            {
                TableNode.DataModel = value;
                OnTableModelChanged();
            }
        }

        public void SetBinding(IDataViewBinding binding)
        {
            TableNode.Binding = binding;
        }

        public void SetResizeModes(ResizeMode rowResizeMode, ResizeMode columnResizeMode, int rowHeight = 0, int columnWidth = 0)
        {
            TableNode.DefaultRowResizeMode = rowResizeMode;
            // Fixed heights and widths apply only with ResizeMode.None. For other modes the passed
            // sizes are ignored and the node keeps its earlier values.
            if (TableNode.DefaultRowResizeMode == ResizeMode.None)
            {
                TableNode.DefaultRowHeight = rowHeight;
            }
            TableNode.DefaultColumnResizeMode = columnResizeMode;
            if (TableNode.DefaultColumnResizeMode == ResizeMode.None)
            {
                TableNode.DefaultColumnWidth = columnWidth;
            }
        }

        /// <summary>
        /// Runs after every TableModel assignment, including reassigning the same model.
        /// </summary>
        protected virtual void OnTableModelChanged()
        { }
    }
    public class TableComponent<TDataModel> : TableComponent<TableNode, TDataModel> where TDataModel : IDataModel
    {
        public TableComponent(ContainerNode tablePlaceholder)
            : base(tablePlaceholder, gameParam => new TableNode(gameParam))
        {
        }
    }
}
