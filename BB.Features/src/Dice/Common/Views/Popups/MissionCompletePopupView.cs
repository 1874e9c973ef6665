/*
 * Shows the mission-complete popup: a goal picture selected by state, an event rewards block and a
 * collect button that closes the popup. Enter triggers the button only if the keyboard settings
 * enable it. HideAsync plays the popup's own hide state and returns its task.
 */
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Views.Popups
{
    internal class MissionCompletePopupView : ShareablePopupView, IMissionCompletePopupView
    {
        private readonly IControlComponentHolder _goalStates;
        private readonly IControlComponentHolder _popupStates;

        public MissionCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
		{
			_popupStates = rootNode.FindById<IControlComponentHolder>("mission_complete");
			_goalStates = rootNode.FindById<IControlComponentHolder>("goals_cont");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");

            var button = rootNode.FindById<AbstractButtonNode>("btn_collect");

            HandleCloseButton(button);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetGoalId(int goalId)
        {
            // No separator is used, so goalId 3 selects state "goal3".
            _goalStates.ToState($"goal{goalId}");
        }

        public Task HideAsync()
        {
            // This only changes the state of the "mission_complete" node and does not close the
            // popup through its close handling.
            return _popupStates.ToStateAsync("hide");
        }
    }
}
