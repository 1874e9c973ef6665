// Stand-in for the Monosyne game engine: layout elements and groups (elements take a place in a group; groups place them in a row or column).
using System;
using System.Collections.Generic;
using Monosyne.Layouts.Elements;
using Monosyne.Models;
using Monosyne.Renderers;

namespace Monosyne.Layouts
{
    /// <summary>Something a layout group places: it reports the rectangle it was given.</summary>
    public interface ILayoutElement
    {
        void GetCalculatedRect(ref RectangleF rect);

        void GetElementInfo(ref ElementInfo info);
    }


    public interface ILayoutElementHolder
    {
        ILayoutElement LayoutElementInterface { get; }
    }


    /// <summary>An element of a layout: its preferred size, alignment, and the rectangle the group gives it.</summary>
    public abstract class LayoutElement : ILayoutElement
    {
        private RectangleF _calculatedRect;


        public TransformModel TransformModel { get; set; } = new TransformModel();

        public bool Ignore { get; set; }

        public Size PrefferedSize { get; set; }

        public bool MinimumFromPreffered { get; set; }

        public StretchMode StretchMode { get; set; }

        public HAlignment HAlignment { get; set; }

        public VAlignment VAlignment { get; set; }

        public Size FreeSpacePart { get; set; }

        public ILayoutElement LayoutElementInterface => this;

        public void GetCalculatedRect(ref RectangleF rect) => rect = _calculatedRect;

        /// <summary>The element's preferred size along each axis.</summary>
        void ILayoutElement.GetElementInfo(ref ElementInfo info)
        {
            SizeF size = GetPrefferedSize();
            info = new ElementInfo { Width = new AxisInfo { PrefferedSize = size.Width }, Height = new AxisInfo { PrefferedSize = size.Height } };
        }


        /// <summary>Gives the element its place; the transform moves there.</summary>
        public void SetCalculatedRect(RectangleF rect)
        {
            _calculatedRect = rect;
            TransformModel.Position = rect.Position();
            OnElementRectChanged();
        }


        public SizeF GetPrefferedSize()
        {
            GetPrefferedSize(out SizeF size);
            return size;
        }


        protected virtual void GetPrefferedSize(out SizeF size) => size = new SizeF(PrefferedSize.Width, PrefferedSize.Height);

        protected virtual void GetRealSize(out SizeF size) => GetPrefferedSize(out size);

        protected virtual void OnElementRectChanged()
        {
        }
    }


    /// <summary>An element that stretches its real size into its preferred size by the stretch mode.</summary>
    public abstract class StretchLayoutElement : LayoutElement
    {
        protected override void OnElementRectChanged()
        {
            GetRealSize(out SizeF real);
            GetCalculatedRect(ref _rect);
            Stretch.CalculateScale(StretchMode, StretchDirection.Both, _rect.Size(), real, out Vector2D scale);
            TransformModel.Scale = scale;
        }


        private RectangleF _rect;
    }


    /// <summary>A group of elements laid out one after another.</summary>
    public class AbstractLayoutGroup : LayoutElement
    {
        private readonly List<ILayoutElement> _elements = new List<ILayoutElement>();


        public IReadOnlyList<ILayoutElement> LayoutElements => _elements;

        public void AddElement(ILayoutElement element) => _elements.Add(element);

        public void InsertElement(int index, ILayoutElement element) => _elements.Insert(global::System.Math.Min(index, _elements.Count), element);

        public int IndexOf(ILayoutElement element) => _elements.IndexOf(element);

        public void RemoveElementAt(int index) => _elements.RemoveAt(index);


        public void GetElementInfo(out ElementInfo info)
        {
            info = default;
            ((ILayoutElement) this).GetElementInfo(ref info);
        }
    }
}


namespace Monosyne.Layouts.Elements
{
    public struct ElementInfo
    {
        public AxisInfo Width { get; set; }

        public AxisInfo Height { get; set; }
    }


    /// <summary>What a layout element asks for along one axis.</summary>
    public struct AxisInfo
    {
        public float PrefferedSize { get; set; }
    }
}


namespace Monosyne.Layouts.Segments
{
    /// <summary>How a layout group places elements along one axis.</summary>
    public abstract class AbstractStrategy
    {
    }


    public class LinearStrategy : AbstractStrategy
    {
    }


    public class FitStrategy : AbstractStrategy
    {
    }


    /// <summary>A row or column: elements one after another with spacing and padding.</summary>
    public class LinearLayoutGroup : AbstractLayoutGroup
    {
        public bool Vertical { get; set; }

        public Size HorizontalPadding { get; set; }

        public Size VerticalPadding { get; set; }

        public int HorizontalSpacing { get; set; }

        public int VerticalSpacing { get; set; }

        public SegmentAlignMode HorizontalAlign { get; set; }

        public SegmentAlignMode VerticalAlign { get; set; }
    }


    /// <summary>Elements in rows that wrap at the maximum size.</summary>
    public class LayoutGroup : AbstractLayoutGroup
    {
        public Size Spacing { get; set; }

        public Rectangle Padding { get; set; }

        public Size MaxSize { get; set; }

        public SegmentAlignMode HorizontalAlign { get; set; }

        public SegmentAlignMode VerticalAlign { get; set; }
    }


    public enum SegmentAlignMode
    {
        Start,
        Center,
        End,
        EqualRange,
        CENTER,
        Leading,
        Middle,
        LeftTop,
        Begin,
        Min,
        Near,
        Max,
        Justified,
        Justify
    }
}
