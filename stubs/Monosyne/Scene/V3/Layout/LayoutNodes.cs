// Stand-in for the Monosyne game engine: scene nodes that take part in layouts (element nodes and group nodes).
using System.Linq;
using Monosyne.Layouts;
using Monosyne.Layouts.Segments;

namespace Monosyne.Scene.V3.Layout
{
    /// <summary>A node with a layout element that follows the node's transform.</summary>
    public class LayoutElementNode<T> : ContainerNode, ILayoutElementHolder where T : LayoutElement
    {
        public LayoutElementNode(Game game, T layoutElement, int sortingLayer = 0) : base(game, sortingLayer)
        {
            LayoutElement = layoutElement;
            layoutElement.TransformModel = TransformModel;
        }


        public T LayoutElement { get; set; }

        public ILayoutElement LayoutElementInterface => LayoutElement;


        /// <summary>Makes the node the element's content: it is added as a child.</summary>
        public void SetContentAsChild(AbstractNode content)
        {
            AddChild(content);
            SetContent(content);
        }


        protected virtual void SetContent(AbstractNode content)
        {
        }
    }


    /// <summary>A layout element node whose content is a node of type <typeparamref name="TContent"/>.</summary>
    public abstract class LayoutElementContentNode<TContent, TElement> : LayoutElementNode<TElement>
        where TContent : AbstractNode
        where TElement : LayoutElement
    {
        protected LayoutElementContentNode(Game game, TElement layoutElement, int sortingLayer = 0) : base(game, layoutElement, sortingLayer)
        {
        }


        public TContent Content { get; private set; }


        protected override void SetContent(AbstractNode content)
        {
            Content = content as TContent;
            SetContentInternal(Content);
        }


        protected virtual void SetContentInternal(TContent content)
        {
        }
    }


    /// <summary>An element whose preferred size is its node's bounds (when PrefferedFromReal).</summary>
    public class BoundsLayoutElement : StretchLayoutElement
    {
        public AbstractNode Node { get; set; }

        public bool PrefferedFromReal { get; set; } = true;


        protected override void GetPrefferedSize(out SizeF size)
        {
            if (PrefferedFromReal && Node != null)
            {
                GetRealSize(out size);
            }
            else
            {
                base.GetPrefferedSize(out size);
            }
        }


        protected override void GetRealSize(out SizeF size)
        {
            size = Node == null ? SizeF.Empty : new SizeF(Node.BoundingRect.Width, Node.BoundingRect.Height);
        }
    }


    public class BoundsLayoutElementNode : LayoutElementContentNode<AbstractNode, BoundsLayoutElement>
    {
        public BoundsLayoutElementNode(Game game, int sortingLayer = 0) : base(game, new BoundsLayoutElement(), sortingLayer)
        {
        }


        protected override void SetContentInternal(AbstractNode content) => LayoutElement.Node = content;
    }


    public class SpriteLayoutElementNode : BoundsLayoutElementNode
    {
        public SpriteLayoutElementNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class TextLayoutElementNode : BoundsLayoutElementNode
    {
        public TextLayoutElementNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class TextBlockLayoutElementNode : BoundsLayoutElementNode
    {
        public TextBlockLayoutElementNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class SetBoundsLayoutElementNode : BoundsLayoutElementNode
    {
        public SetBoundsLayoutElementNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    /// <summary>A node that places the layout elements of its children with its layout group.</summary>
    public abstract class AbstractLayoutGroupNode : ContainerNode, ILayoutElementHolder
    {
        protected AbstractLayoutGroupNode(Game game, AbstractLayoutGroup layoutGroup, int sortingLayer = 0) : base(game, sortingLayer)
        {
            AbstractLayoutGroup = layoutGroup;
            layoutGroup.TransformModel = TransformModel;
        }


        public AbstractLayoutGroup AbstractLayoutGroup { get; }

        public ILayoutElement LayoutElementInterface => AbstractLayoutGroup;


        public void AddLayoutElementAsChild(AbstractNode node)
        {
            AddChild(node);
            if (node is ILayoutElementHolder holder)
            {
                AbstractLayoutGroup.AddElement(holder.LayoutElementInterface);
            }
        }


        public void AddLayoutElementAsChild<T>(T node) where T : AbstractNode, ILayoutElementHolder => AddLayoutElementAsChild((AbstractNode) node);


        public void InsertLayoutElementAsChild(int index, AbstractNode node)
        {
            AddChild(node);
            if (node is ILayoutElementHolder holder)
            {
                AbstractLayoutGroup.InsertElement(index, holder.LayoutElementInterface);
            }
        }


        /// <summary>Places the elements one after another along the group's axis, from the origin, with spacing.</summary>
        public virtual void UpdateLayout()
        {
            bool vertical = (AbstractLayoutGroup as LinearLayoutGroup)?.Vertical ?? false;
            float position = 0;
            foreach (LayoutElement element in AbstractLayoutGroup.LayoutElements.OfType<LayoutElement>().Where(e => !e.Ignore))
            {
                SizeF size = element.GetPrefferedSize();
                element.SetCalculatedRect(vertical ? new RectangleF(0, position, size.Width, size.Height) : new RectangleF(position, 0, size.Width, size.Height));
                position += (vertical ? size.Height : size.Width) + Spacing(vertical);
            }
        }


        private int Spacing(bool vertical)
        {
            switch (AbstractLayoutGroup)
            {
                case LinearLayoutGroup linear:
                    return vertical ? linear.VerticalSpacing : linear.HorizontalSpacing;
                case LayoutGroup group:
                    return vertical ? group.Spacing.Height : group.Spacing.Width;
                default:
                    return 0;
            }
        }
    }


    public class LinearLayoutGroupNode : AbstractLayoutGroupNode
    {
        public LinearLayoutGroupNode(Game game, object horizontalStrategy = null, object verticalStrategy = null, int sortingLayer = 0)
            : base(game, new LinearLayoutGroup(), sortingLayer)
        {
        }


        public LinearLayoutGroup LinearLayoutGroup
        {
            get => (LinearLayoutGroup) AbstractLayoutGroup;
            set { }
        }
    }


    public class VerticalLayoutGroupNode : LinearLayoutGroupNode
    {
        public VerticalLayoutGroupNode(Game game, int sortingLayer = 0) : base(game, null, null, sortingLayer)
        {
            LinearLayoutGroup.Vertical = true;
        }
    }


    public class LayoutGroupNode : AbstractLayoutGroupNode
    {
        public LayoutGroupNode(Game game, int sortingLayer = 0) : base(game, new LayoutGroup(), sortingLayer)
        {
        }


        public LayoutGroup LayoutGroup
        {
            get => (LayoutGroup) AbstractLayoutGroup;
            set { }
        }
    }


    /// <summary>A node that keeps its children aligned in its parent's bounds.</summary>
    public class ParentAlignmentNode : ContainerNode
    {
        public ParentAlignmentNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }
}
