/*
 * Shows a discount activation popup. Setup writes the promotion percentage and duration into their
 * text nodes. Showing switches the popup to its show state, and btn_ok closes it with no result
 * value. The back button is ignored, and HideAsync returns the task of the hide transition.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal class MarketDiscountActivationPopupView : PopupViewBase<Unit>, IMarketDiscountActivationPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _discountTextNode;
        private readonly AbstractTextRendererNode _timeTextNode;

        public MarketDiscountActivationPopupView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _discountTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_discount");
            _timeTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");

            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"), Unit.Nothing);

            IgnoreBackButton();
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        /// <summary>
        /// Base showing runs before the show state is set here; the purchase complete popup uses
        /// the opposite order.
        /// </summary>
        protected override void OnShowing()
        {
            base.OnShowing();

            _popupStates.ToState("show");
        }

        public void Setup(MarketPromotionOptionsModel marketPromotionOptionsModel)
        {
            _discountTextNode.SetText(marketPromotionOptionsModel.Percentage.ToCommaSeparatedString());

            // The duration uses the same formatter settings as the market view's countdown text,
            // so both read alike.
            var timerText = TimeFormatter.ToMajorAndMinorDescriptionString(
                marketPromotionOptionsModel.Duration,
                new TimeFormatter.Settings("{0:00}", " ", true));

            _timeTextNode.SetText(timerText);
        }
    }
}
