/*
 * Tooltip bounded by its tooltip_confirm node, which switches to bounce_in before the base show
 * logic runs. It adds no Show method or scaling of its own, so placement comes entirely from
 * OneWayTooltip.
 */
using BB.UI.Controls;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamIsFullTooltip : OneWayTooltip, ITeamIsFullTooltip
    {
        private readonly ControlNode _tooltipStates;

        public TeamIsFullTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, UI.InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm");
        }

        protected override Monosyne.Rectangle GetBoundingRect()
        {
            return _tooltipStates.BoundingRect;
        }

        protected override void OnShow()
        {
            _tooltipStates.ToState("bounce_in");
            base.OnShow();
        }
    }
}
