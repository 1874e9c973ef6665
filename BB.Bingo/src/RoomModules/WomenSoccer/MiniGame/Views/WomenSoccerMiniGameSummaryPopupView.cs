/*
 * Summary popup that lists mini-game rewards through a rewards component wrapped around the
 * "rewards_states" node. It closes with Unit.Nothing when its continue button is pressed, and
 * Enter triggers that button if the keyboard settings allow. Showing and hiding switch the "popup"
 * state holder to "show" or "hide" after the base handling.
 */
using BB.Assets;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameSummaryPopupView : Popup<Unit>, IWomenSoccerMiniGameSummaryPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public IFramePulse FramePulse { get; }
        public IRewardsComponent RewardsComponent { get; }

        public WomenSoccerMiniGameSummaryPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager,
                IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            // The frame pulse is taken from the popup state holder, not from the root node.
            FramePulse = _popupStates.FramePulse;
            
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");

            AbstractButtonNode submitButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
            HandleCloseButton(submitButton, Unit.Nothing);
            submitButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }

        protected override void OnHiding()
        {
            base.OnHiding();
            _popupStates.ToState("hide");
        }
    }
}
