/*
 * Wraps the event-complete popup: a shareable popup with a rewards area, a credits amount text and
 * a reward-type state that can switch to credits. The collect button is registered as the close
 * button. It gets an Enter-key handler only when keyboardSettings.HandleEnterKey is true. Hiding
 * plays the "hide" state of the event_complete holder and returns its task.
 */
using BB.Features.Common.Extension;
using BB.Features.Dice.Common.Views;
using BB.Features.Utils;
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
    internal class MultiboardEventCompletePopupView : ShareablePopupView, IMultiboardEventCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _firstRewardStates;

        public MultiboardEventCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("event_complete");
            _firstRewardStates = rootNode.FindById<IControlComponentHolder>("reward_type");
            // Exposed rather than filled here, so the caller writes the credits amount.
            CreditsAmountTextNode = rootNode.FindById<AbstractTextRendererNode>("round_value_reward_tf");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");

            var closeButton = rootNode.FindById<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_collect");
            HandleCloseButton(closeButton);
            closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public AbstractTextRendererNode CreditsAmountTextNode { get; }

        public BB.Features.Views.Components.IRewardsComponent RewardsComponent { get; }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public void ShowIncreaseCreditsText()
        {
            // Only switches the reward-type holder to "credits"; the amount is set separately
            // through CreditsAmountTextNode.
            _firstRewardStates.ToState("credits");
        }
    }
}
