/*
 * Popup for a take-or-leave discount. Setup writes the percentage into tf_discount, showing starts
 * the show state, and HideAsync returns the hide transition. The OK button closes the popup with
 * Unit.Nothing, and the back button is ignored.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal class MarketTakeOrLeaveDiscountActivationPopupView : PopupViewBase<Unit>, IMarketTakeOrLeaveDiscountActivationPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _discountTextNode;

        public MarketTakeOrLeaveDiscountActivationPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _discountTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_discount");

            var okButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok");
            HandleCloseButton(okButtonNode, Unit.Nothing);
            IgnoreBackButton();
        }

        /// <summary>
        /// Writes the number without formatting, so 25 becomes "25".
        /// </summary>
        public void Setup(int percentage)
        {
            _discountTextNode.SetText(percentage.ToString());
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            // The show transition is started but not awaited, so OnShowing returns before it
            // finishes.
            _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
