/*
 * A fixed-size spacer for Bingo90 card layouts. Bingo90SpacingLayoutElement reports the spacing
 * size it was given as both its real and its preferred size, and it uses StretchMode.Max. The node
 * wraps the element and hands the element its own transform model.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Layouts;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Layout
{
    class Bingo90SpacingLayoutElementNode : LayoutElementNode<Bingo90SpacingLayoutElement>
    {
        public Bingo90SpacingLayoutElementNode(Monosyne.Game game, Bingo90SpacingLayoutElement layoutElement, int capacity = 0) : base(game, layoutElement, capacity)
        {
            // The element and this node now share one TransformModel object.
            LayoutElement.TransformModel = TransformModel;
        }
    }

    class Bingo90SpacingLayoutElement : StretchLayoutElement
    {
        private readonly Monosyne.Size _spacingSize;

        public Bingo90SpacingLayoutElement(Monosyne.Size spacingSize)
        {
            _spacingSize = spacingSize;
            // The stretch mode is set here, so every spacer created through this constructor uses
            // Max.
            StretchMode = StretchMode.Max;
        }

        /// <summary>
        /// Real and preferred sizes are always equal. For example, a spacing of 10x20 yields
        /// SizeF(10, 20) from both methods.
        /// </summary>
        protected override void GetRealSize(out SizeF sizeF)
        {
            sizeF = new SizeF(_spacingSize.Width, _spacingSize.Height);
        }

        protected override void GetPrefferedSize(out SizeF sizeF)
        {
            sizeF = new SizeF(_spacingSize.Width, _spacingSize.Height);
        }
    }
}
