/*
 * Milestone marker on the maximized race track. It places itself horizontally, switches to the
 * "completed" state, and hosts reward views in scaled placeholders.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundMilestoneView : UiControl, IThanksgivingMilestoneView
    {
        private readonly IControlComponentHolder _modeStates;
        private readonly ContainerNode _additionalRewardPlaceholder;
        private readonly ContainerNode[] _mainRewardsPlaceholders;

        public ThanksgivingPreRoundMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");
            _additionalRewardPlaceholder = rootNode.FindById<ContainerNode>("additional_reward_ph");
            // Placeholders "reward_ph_0", "reward_ph_1" and so on are stored in the order
            // FindByIndexFormat yields them. SetMainReward indexes this array, so an index past
            // the last placeholder throws.
            _mainRewardsPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}")
                                               .ToArray();
        }

        /// <summary>
        /// Sets only the X of the content transform; the caller computes the offset.
        /// </summary>
        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        public void SetStateComplete()
        {
            _modeStates.ToState("completed");
        }

        public void SetMainReward(IContentView view, int rewardIndex)
        {
            _mainRewardsPlaceholders[rewardIndex].AddWithScaling(view);
        }

        public void SetAdditionalReward(IContentView view)
        {
            _additionalRewardPlaceholder.AddWithScaling(view);
        }
    }
}
