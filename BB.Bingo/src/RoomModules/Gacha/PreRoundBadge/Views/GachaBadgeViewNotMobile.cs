/*
 * Non-expanding pre-round gacha badge. It keeps no node references and looks up each egg slot, the
 * text node and the placeholder under the root node on every call, moving egg slots between the
 * static and empty states. Unlike the mobile badge, it has no egg counter or panel states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views
{
    public class GachaBadgeViewNotMobile : UiControl, IGachaBadgeView
    {
        private const string EggIdFormat = "egg_slot_{0}";
        private const string RewardValueTextNodeId = "tf_value";
        private const string AdditionalRewardPlaceholderId = "chest_ph";
        private const string NotMobileEggShowState = "static";
        private const string NotMobileEggHideState = "empty";

        public GachaBadgeViewNotMobile(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void ResetEggs()
        {
            // Each slot returned for the "egg_slot_{0}" format goes to the empty state.
            foreach (var egg in _rootNode.FindByIndexFormat<ControlNode>(EggIdFormat))
            {
                egg.ToState(NotMobileEggHideState);
            }
        }

        public void ActivateEgg(int eggNumber)
            => _rootNode.FindById<ControlNode>(string.Format(EggIdFormat, eggNumber)).ToState(NotMobileEggShowState);

        public void SetRewardsText(string rewardText)
            => _rootNode.FindById<AbstractTextRendererNode>(RewardValueTextNodeId).SetText(rewardText);

        public void SetAdditionalRewardView(IContentView additionalReward)
            => _rootNode.FindById<ContainerNode>(AdditionalRewardPlaceholderId).AddWithScaling(additionalReward);
    }
}
