/*
 * Scene-backed control that shows a tier icon inside a text layout. It creates its own icon view
 * and forwards tier and boost calls to it. The constructor body adds the icon to
 * _icon_placeholder, which InitializeComponents assigns.
 */
namespace BB.Features.OneReward.Views
{
    using BB.Assets;

    using ContentSystem.Scenes;

    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Scene.V3;

    using PackageAttributes;

    [SceneResource("builtin/features/elements/one_reward")]
    public class OneRewardTierWithTextView : UiControl, IOneRewardTierWithTextView
    {
        private readonly IOneRewardTierView _tier;

        private ControlNode _trs_rewards;
        private ControlNode _icon_placeholder;

        public OneRewardTierWithTextView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            // Created through the UI factory as an OneRewardTierView and kept for the control's
            // lifetime.
            _tier = uiFactory.Create<OneRewardTierView>(true);
            _icon_placeholder.AddChild(_tier);
        }

        public void SetTier(OneRewardTier tier)
        {
            _tier.SetTier(tier);
        }

        public void SetBoostType(OneRewardBoostType boostType)
        {
            _tier.SetBoostType(boostType);
        }

        protected override void OnDispose()
        {
            // Detaches the icon view from the placeholder with KeepAlive when this control is
            // disposed.
            _icon_placeholder.RemoveChild(_tier, ComponentRemoveMode.KeepAlive);
        }

        protected override void InitializeComponents()
        {
            _trs_rewards = _rootNode.FindById<ControlNode>("trs_rewards");
            // The placeholder is looked up under the trs_rewards node, not the root.
            _icon_placeholder = _trs_rewards.FindById<ControlNode>("icon_placeholder");
            // Base initialization runs only after both nodes have been found.
            base.InitializeComponents();
        }
    }
}
