/*
 * Tooltip that displays a level number. It is bounded by its min_lvl_tooltip node, which plays
 * bounce_in on show.
 */
using BB.UI.Controls;
using BB.Assets.Nodes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamJoinLevelTooltip : OneWayTooltip, ITeamJoinLevelTooltip
    {
        private readonly ControlNode _tooltipStates;
        private readonly AbstractTextRendererNode _level;

        public TeamJoinLevelTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, UI.InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _tooltipStates = rootNode.FindByIdAndVerify<ControlNode>("min_lvl_tooltip");
            _level = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("change_count");
        }

        protected override Monosyne.Rectangle GetBoundingRect()
        {
            return _tooltipStates.BoundingRect;
        }

        protected override void OnShow()
        {
            // Here base.OnShow runs before bounce_in, the reverse of the order in the two other
            // tooltips.
            base.OnShow();
            _tooltipStates.ToState("bounce_in");
        }

        public void SetLevel(int level)
        {
            // Uses plain ToString, not the comma-separated format used for costs. SetLevel writes
            // straight to the text node.
            _level.SetText(level.ToString());
        }
    }
}
