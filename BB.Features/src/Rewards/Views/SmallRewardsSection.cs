/*
 * Binds the small purchase confirmation background scene as a rewards section. It resolves the
 * "rewards" layout group and the two icon bound controls by id before base initialization, and
 * reports the inherited SmallIconSize as its preferred icon size.
 */
using BB.Assets;
using BB.Features.Rewards.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Features.Rewards.Views
{
    [SceneResource("builtin/features/popups/shared/purchase_confirmation", "bg_small.object")]
    public class SmallRewardsSection : RewardsSectionBase, ISmallRewardsSection
    {
        private LayoutGroupNode _rewards;
        private ControlNode _icon_big_bounds;
        private ControlNode _icon_small_bounds;

        public SmallRewardsSection(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        { }

        /// <summary>
        /// Fixed to the small size, whatever rewards the section holds.
        /// </summary>
        public override Size PrefferedIconSize => SmallIconSize;

        protected override void InitializeComponents()
        {
            _rewards = _rootNode.FindById<LayoutGroupNode>("rewards");
            _icon_big_bounds = _rootNode.FindById<ControlNode>("icon_big_bounds");
            _icon_small_bounds = _rootNode.FindById<ControlNode>("icon_small_bounds");

            base.InitializeComponents();
        }
    }
}
