/*
 * Drives a pre-round badge widget by switching named visual states and text on nodes found in a
 * scene tree, and forwards its button click outward. The constructor resolves each node once by
 * id. The setters then write to both the plain and the locked reward groups, so whichever group
 * the current state shows carries the same state and text.
 */
using BB.Bingo.RoomBasis.Bff.Badges;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using BB.MonosyneExt;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge
{
    public class HosPreRoundBadgeView
        :
        BB.Assets.UiControl,
        IHosPreRoundBadgeView
    {
        /// <summary>
        /// Starts with an empty handler so the forwarding lambda in the constructor can invoke it
        /// with no subscribers and no null check.
        /// </summary>
        public event Action UpgradeClicked = () => {};

        private readonly IControlComponentHolder _holder;
        private readonly ControlNode _rewardHolder;
        private readonly ControlNode _rewardLockedHolder;
        private readonly AbstractButtonNode _buttonUpgrade;
        private readonly AbstractTextRendererNode _textRewardAmount;
        private readonly AbstractTextRendererNode _textRewardAmountLocked;
        private readonly AbstractTextRendererNode _textOldRewardAmount;
        private readonly AbstractTextRendererNode _textOldRewardAmountLocked;

        public HosPreRoundBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The same id is resolved twice, once as a state holder and once as a button, so one
            // node carries both the mode states and the upgrade click.
            _holder = _rootNode.FindById<IControlComponentHolder>("feature_bar_progress");
            _buttonUpgrade = _rootNode.FindById<AbstractButtonNode>("feature_bar_progress");
            _rewardHolder = _rootNode.FindById<ControlNode>("reward");
            _textRewardAmount = _rewardHolder.FindById<AbstractTextRendererNode>("amount_text_holder");
            _textOldRewardAmount = _rewardHolder.FindById<AbstractTextRendererNode>("amount_old_text_holder");
            _rewardLockedHolder = _rootNode.FindById<ControlNode>("reward_locked");
            // The amount ids repeat under both holders, and searching from each holder rather than
            // the root keeps the four text nodes distinct.
            _textRewardAmountLocked = _rewardLockedHolder.FindById<AbstractTextRendererNode>("amount_text_holder");
            _textOldRewardAmountLocked = _rewardLockedHolder.FindById<AbstractTextRendererNode>("amount_old_text_holder");

            _buttonUpgrade.Clicked += () => UpgradeClicked();
        }

        public void SetMode(int modeIndex, bool locked)
        {
            // For example, modeIndex 2 with locked true yields state mode_2_locked; with locked
            // false it yields mode_2.
            _holder.ToState(locked ? $"mode_{modeIndex}_locked" : $"mode_{modeIndex}");
        }

        public void SetNormalRewardState()
        {
            _rewardLockedHolder.ToState("normal");
            _rewardHolder.ToState("normal");
        }

        public void SetPromoRewardState()
        {
            _rewardLockedHolder.ToState("cross");
            _rewardHolder.ToState("cross");
        }

        public void SetRewardText(string text)
        {
            _textRewardAmountLocked.SetText(text);
            _textRewardAmount.SetText(text);
        }

        public void SetOldRewardText(string text)
        {
            _textOldRewardAmountLocked.SetText(text);
            _textOldRewardAmount.SetText(text);
        }

        public void SetUpgradeButtonEnabled(bool enabled)
        {
            _buttonUpgrade.Disabled = !enabled;
        }

    }
}
