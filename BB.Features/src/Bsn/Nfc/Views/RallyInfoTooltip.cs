/*
 * A tooltip for the rally button that switches its visual state on show and hide. Its bounding
 * rectangle comes from a separate bounds container. The offset it is given passes through
 * unchanged.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    public class RallyInfoTooltip : Tooltip, IRallyInfoTooltip
    {
        private readonly IControlComponentHolder _tooltipStates;
        private readonly ContainerNode _boundsContainer;

        public RallyInfoTooltip(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("rally_info_btn_tooltip");
            _boundsContainer = _rootNode.FindByIdAndVerify<ContainerNode>("rally_btn_tooltip_bounds");
            ForceAcceptOnHide = true;
        }

        /// <summary>
        /// Bounds come from "rally_btn_tooltip_bounds", not from the tooltip root.
        /// </summary>
        protected override Rectangle GetBoundingRect() =>
            _boundsContainer.BoundingRect;

        /// <summary>
        /// Returns the offset as given, without adjusting it.
        /// </summary>
        protected override Vector2D HandleOffset(Vector2D offset) => 
            offset;

        protected override void OnShow()
        {
            // The state changes before the base logic runs in both OnShow and OnHide.
            _tooltipStates.ToState("show");
            base.OnShow();
        }

        protected override void OnHide()
        {
            _tooltipStates.ToState("hide");
            base.OnHide();
        }
    }
}
