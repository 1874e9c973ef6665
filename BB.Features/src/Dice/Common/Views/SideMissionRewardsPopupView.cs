/*
 * Popup for side mission rewards, with a rewards component on the "side_mission_rewards_ph" node
 * and its show and hide transitions on the "side_mission_complete" state holder. The "btn_collect"
 * button is passed to the popup base's HandleCloseButton, so collecting acts as closing.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Common.Views
{
    using ShowResult = Unit;

    internal class SideMissionRewardsPopupView : PopupViewBase<ShowResult>, ISideMissionRewardsPopupView, IRewardComponentView
    {
        private readonly IControlComponentHolder _popupStates;
        public SideMissionRewardsPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("side_mission_rewards_ph");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("side_mission_complete");
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"));
        }

        public IRewardsComponent RewardsComponent { get; }
        
        /// <summary>
        /// Show and hide return the ToStateAsync task so callers can await the "collect_rewards"
        /// and "hide" transitions.
        /// </summary>
        public System.Threading.Tasks.Task ShowAsync()
        {
           return _popupStates.ToStateAsync("collect_rewards"); 
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
