/*
 * A two-button popup. Its result is Stay from btn_stay or LeaveAndDecline from btn_exit, and the
 * back button is set to be ignored. ShowAsync and HideAsync return the tasks of the show and hide
 * state changes on popup_states.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Market.Common.Models.Promotions;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal class MarketCloseTakeOrLeaveDiscountPopupView
        : PopupViewBase<MarketCloseGamePopupResult>, IMarketCloseTakeOrLeaveDiscountPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public MarketCloseTakeOrLeaveDiscountPopupView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            // Each button ends the popup with its own result value, so callers can tell staying
            // from leaving.
            HandleCloseButton(
                rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_stay"),
                MarketCloseGamePopupResult.Stay);

            HandleCloseButton(
                rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_exit"),
                MarketCloseGamePopupResult.LeaveAndDecline);

            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
