/*
 * Chest row in the round summary: its "chest_row" show and hide states are returned as interval
 * actions for the caller to run, and SetRewardView places a reward view in "reward_ph".
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal class ThanksgivingSummaryRowAdditionalRewardView : UiControl, IThanksgivingSummaryRowAdditionalRewardView
    {
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _rewardPlaceholder;

        public ThanksgivingSummaryRowAdditionalRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindById<IControlComponentHolder>("chest_row");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
        }

        public AbstractIntervalAction GetShowAction()
        {
            return _rewardStates.ChangeStateAndWait("show");
        }

        public AbstractIntervalAction GetHideAction()
        {
            return _rewardStates.ChangeStateAndWait("hide");
        }

        public void SetRewardView(IContentView view)
        {
            // Scales the view into the placeholder and widens the container horizontally to fit
            // it.
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
        }
    }
}
