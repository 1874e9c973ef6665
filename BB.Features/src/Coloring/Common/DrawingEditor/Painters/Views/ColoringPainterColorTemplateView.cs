/*
 * List item view for a solid color painter: on top of the base button state, it tints the node
 * with id color_data in the painter's color.
 */
using System;
using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Parsers.EarSpaceshipDerivative;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Views
{
    internal class ColoringPainterColorTemplateView : ColoringPainterTemplateViewBase<ColoringPainterColorViewModel>
    {
        private readonly AbstractNode _colorNode;

        public ColoringPainterColorTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Looked up and verified once at construction, then reused on every SetData.
            _colorNode = rootNode.FindById("color_data")
                .VerifyElementNotNull("color_data");
        }

        public override void SetData(ColoringPainterColorViewModel viewModel, Int32 tag = default)
        {
            base.SetData(viewModel, tag);

            _colorNode.TransformModel.Color = viewModel.Painter.Color;
        }
    }
}
