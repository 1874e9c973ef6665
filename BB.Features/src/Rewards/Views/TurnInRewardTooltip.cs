/*
 * A tooltip backed by the gold plus banner scene. It resolves the message banner node before base
 * initialization and returns Content's bounding rectangle from GetBoundingRect.
 */
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Rewards.Views
{
    [SceneResource("builtin/features/elements/rewards", "gold_plus_banner.object")]
    public class TurnInRewardTooltip : OneWayTooltip
    {
        private ControlNode _message_banner;

        public TurnInRewardTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        { }

        /// <summary>
        /// Uses the whole content area rather than the bounds of the banner node.
        /// </summary>
        protected override Rectangle GetBoundingRect() => Content.BoundingRect;

        protected override void InitializeComponents()
        {
            _message_banner = _rootNode.FindById<ControlNode>("message_banner");

            base.InitializeComponents();
        }
    }
}
