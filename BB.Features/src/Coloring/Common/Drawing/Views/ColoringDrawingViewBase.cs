/*
 * Base for the drawing views: it finds the "render_target" node and puts its renderer in on-demand
 * mode, so the target redraws only after Refresh marks it dirty.
 */
namespace BB.Features.Coloring.Common.Drawing.Views {
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.Common;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using Monosyne.Scene.V3;

    internal abstract class ColoringDrawingViewBase : UiControl {
        private readonly RenderTargetNode _renderTargetNode;

        protected ColoringDrawingViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager) {
            _renderTargetNode = _rootNode.FindById<RenderTargetNode>("render_target").VerifyElementNotNull("render_target");
            ((RenderTargetRenderer)_renderTargetNode.Renderer).Mode = RenderTargetRendererMode.OnDemand;
        }

        /// <summary>
        /// The cast assumes the node's renderer is a RenderTargetRenderer and throws
        /// InvalidCastException otherwise.
        /// </summary>
        public void Refresh() {
            ((RenderTargetRenderer)_renderTargetNode.Renderer).Dirty = true;
        }
    }
}
