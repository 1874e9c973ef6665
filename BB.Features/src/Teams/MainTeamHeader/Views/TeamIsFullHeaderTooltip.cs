/*
 * One-way tooltip used in the team header. Its content is scaled for the current display mode
 * using the team scale and aspect-ratio tables. It plays a "bounce_in" state when shown, and
 * reports the inner tooltip node's bounds as its area.
 */
using BB.Assets.Nodes;
using BB.Features.Teams.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamHeader.Views
{
    public class TeamIsFullHeaderTooltip : OneWayTooltip, ITeamIsFullHeaderTooltip
    {
        private readonly ControlNode _tooltip;

        public TeamIsFullHeaderTooltip(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltip = rootNode.FindByIdAndVerify<ControlNode>("admin_tooltip");
            // The scale is computed once in the constructor from the display mode current at that
            // time.
            Vector2D scale = new Scaler(TeamUtils.Scales, TeamUtils.AspectRatios).CalculateScale(Game.GameView.CurrentDisplayMode);
            Content.TransformModel.Scale = scale;
        }

        protected override void OnShow()
        {
            _tooltip.ToState("bounce_in");
            base.OnShow();
        }

        /// <summary>
        /// The bounds come from the inner "admin_tooltip" node rather than the whole root.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return _tooltip.BoundingRect;
        }
    }
}
