/*
 * Tooltip for a full team as seen by an admin, shown at a world position. Each Show rescales the
 * content for the current display mode using the TeamUtils tables, then shows it. Its bounds come
 * from the admin_tooltip node, which plays bounce_in when shown.
 */
using BB.UI.Controls;
using BB.Assets.Nodes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Teams.Common.Views
{
    internal class AdminTeamIsFullTooltip : OneWayTooltip, IAdminTeamIsFullTooltip
    {
        private readonly ControlNode _tooltipStates;

        public AdminTeamIsFullTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, UI.InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<ControlNode>("admin_tooltip");
        }

        protected override Monosyne.Rectangle GetBoundingRect()
        {
            return _tooltipStates.BoundingRect;
        }

        protected override void OnShow()
        {
            // The state is set before base.OnShow, the same order as TeamIsFullTooltip and the
            // reverse of TeamJoinLevelTooltip.
            _tooltipStates.ToState("bounce_in");
            base.OnShow();
        }

        public void Show(ContainerNode node, Monosyne.Vector2D position)
        {
            // Scale is recomputed on every Show, so a display mode change since the last showing
            // is picked up.
            UpdateScale();
            ShowInWorldPosition(node, position);
        }
        
        private void UpdateScale()
        {
            var scale = new Scaler(TeamUtils.Scales, TeamUtils.AspectRatios).CalculateScale(Game.GameView.CurrentDisplayMode);
            Content.TransformModel.Scale = scale;
        }
    }
}
