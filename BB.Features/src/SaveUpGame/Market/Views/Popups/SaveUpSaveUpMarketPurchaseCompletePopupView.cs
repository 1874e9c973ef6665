/*
 * Purchase-complete popup that shows rewards and closes when its state container raises
 * close_requested. Showing and hiding are state changes on the popup_states control, returned as
 * tasks. Closing completes the popup with Unit.Nothing through DoClose.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame.Market.Views.Popups
{
    internal class SaveUpSaveUpMarketPurchaseCompletePopupView : PopupViewBase<Unit>, ISaveUpMarketPurchaseCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public SaveUpSaveUpMarketPurchaseCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            
            // The same popup_states node is fetched again, this time as a ContainerNode, to
            // subscribe to its close_requested event.
            _rootNode.FindById<ContainerNode>("popup_states").AddEventHandler("close_requested", OnCloseRequested);
            RewardComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");
            
            // Back-button presses are ignored, which leaves close_requested as the way this class
            // closes the popup.
            IgnoreBackButton();
        }

        public BB.Features.Views.Components.IRewardsComponent RewardComponent { get; }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        /// <summary>
        /// Completes the popup without a result value.
        /// </summary>
        private void OnCloseRequested(Event evt)
        {
            DoClose(Unit.Nothing); 
        }
    }
}
