/*
 * A scene control for one reward row of the collection-complete popup. It exposes the icon
 * placeholder, where the rewards table is added, and three sizes read from the bounding rectangles
 * of placeholder nodes.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    [SceneResource("builtin/features/popups/shared/collection_complete", "reward.object")]
    public class RewardContainerView : UiControl, IRewardContainerView
    {
        private ControlNode _rewards_icons_ph;
        private ControlNode _icon_size;
        private ControlNode _big_reward_icon_size;

        public RewardContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Each size is read from node bounds whenever it is requested, so it follows the scene
        /// layout rather than a fixed number.
        /// </summary>
        public Size RewardSize => _rewards_icons_ph.BoundingRect.Size();

        public ContainerNode RewardPlaceholder => _rewards_icons_ph;

        public Size RewardIconSize => _icon_size.BoundingRect.Size();

        public Size BigRewardIconSize => _big_reward_icon_size.BoundingRect.Size();

        protected override void InitializeComponents()
        {
            _rewards_icons_ph = _rootNode.FindById<ControlNode>("rewards_icons_ph");
            _icon_size = _rootNode.FindById<ControlNode>("icon_size");
            _big_reward_icon_size = _rootNode.FindById<ControlNode>("big_reward_icon_size");
            base.InitializeComponents();
        }
    }
}
