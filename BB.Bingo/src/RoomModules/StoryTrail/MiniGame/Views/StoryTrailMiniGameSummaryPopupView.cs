/*
 * Rewards summary popup for the mini-game that also acts as an IRewardsSummaryPopup, exposing its
 * rewards component and the frame pulse of its animation holder. Continue, or Enter when allowed,
 * closes it with no result. Showing and hiding switch the popup node to its show and hide states
 * after the base hooks run.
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

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailMiniGameSummaryPopupView : Popup<Unit>, IStoryTrailMiniGameSummaryPopupView, IRewardsSummaryPopup
    {
        private readonly IControlComponentHolder _popupStates;
        
        public IFramePulse FramePulse { get; }
        public IRewardsComponent RewardsComponent { get; }

        public StoryTrailMiniGameSummaryPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            // Exposes the popup state holder's own frame pulse rather than a separate one.
            FramePulse = _popupStates.FramePulse;
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            var button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
            HandleCloseButton(button, Unit.Nothing);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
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
