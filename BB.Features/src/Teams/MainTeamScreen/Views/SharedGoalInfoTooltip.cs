/*
 * Shared goal tooltip that plays a bounce-in animation when shown and reports the root control's
 * rectangle as its bounds.
 */
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.MainTeamScreen.Views
{
    public class SharedGoalInfoTooltip : OneWayTooltip, ISharedGoalInfoTooltip
    {
        private readonly ControlNode _tooltip;
        
        public SharedGoalInfoTooltip(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltip = rootNode as ControlNode;
        }

        /// <summary>
        /// The root is put into the bounce_in state before the base show logic runs.
        /// </summary>
        protected override void OnShow()
        {
            _tooltip.ToState("bounce_in");
            base.OnShow();
        }

        /// <summary>
        /// Bounds come from the root control node, so the whole tooltip layout is counted.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return _tooltip.BoundingRect;
        }
    }
}
