/*
 * Wraps the mission-complete popup, which shows a goal number, a rewards area and a credits amount
 * text, and can switch its reward-type display to credits. It shares the reward and credits ids
 * with the event-complete popup but reads "mission_complete" for its own states. It adds no
 * Enter-key handling to the collect button.
 */
using BB.Features.Common.Extension;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    internal class MultiboardMissionCompletePopupView : ShareablePopupView, IMultiboardMissionCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _firstRewardStates;
        private readonly AbstractTextRendererNode _roundTextNode;

        public MultiboardMissionCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("mission_complete");
            _roundTextNode = rootNode.FindById<AbstractTextRendererNode>("round_tf");
            _firstRewardStates = rootNode.FindById<IControlComponentHolder>("reward_type");
            CreditsAmountTextNode = rootNode.FindById<AbstractTextRendererNode>("round_value_reward_tf");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");
            HandleCloseButton(rootNode.FindById<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_collect"));
        }

        public AbstractTextRendererNode CreditsAmountTextNode { get; }

        public BB.Features.Views.Components.IRewardsComponent RewardsComponent { get; }

        public Task HideAsync()
        {
            // Awaiting the result waits for the "hide" state change of the mission_complete
            // holder.
            return _popupStates.ToStateAsync("hide");
        }

        public void SetGoalId(int goalId)
        {
            // Uses plain ToString here, not the comma-separated formatting that the dashboard
            // counts use.
            _roundTextNode.SetText(goalId.ToString());
        }

        public void ShowIncreaseCreditsText()
        {
            // Changes only the reward-type state; the caller writes the amount into
            // CreditsAmountTextNode.
            _firstRewardStates.ToState("credits");
        }
    }
}
