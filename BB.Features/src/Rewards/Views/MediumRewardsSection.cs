/*
 * Makes the medium reward section from its own scene object, with the same three lookups by id as
 * the big section before the base class finishes initialization.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using PackageAttributes;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SceneResource("builtin/features/popups/shared/purchase_confirmation", "bg_medium.object")]
    public class MediumRewardsSection : RewardsSectionBase, IMediumRewardsSection
    {
        public MediumRewardsSection(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory) { }

        /// <summary>
        /// A single icon in a medium section is shown at the big size, just as in the big section.
        /// </summary>
        public override Size PrefferedIconSize => BigIconSize;

        /// <summary>
        /// The ids are resolved from the section's own root node before the base step runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _rewards = _rootNode.FindById<LayoutGroupNode>("rewards");
            _icon_big_bounds = _rootNode.FindById<ControlNode>("icon_big_bounds");
            _icon_small_bounds = _rootNode.FindById<ControlNode>("icon_small_bounds");
            base.InitializeComponents();
        }

        private LayoutGroupNode _rewards;
        private ControlNode _icon_big_bounds;
        private ControlNode _icon_small_bounds;
    }
}
