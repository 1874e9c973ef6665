/*
 * Market-updated popup. The OK button closes it with Unit.Nothing, and the back button is ignored.
 * ShowAsync and HideAsync return the popup_states show and hide transitions, so callers can await
 * the animation before they continue.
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
    internal class MarketUpdatedPopupView : PopupViewBase<Unit>, IMarketUpdatedPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public MarketUpdatedPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            var okButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok");
            HandleCloseButton(okButtonNode, Unit.Nothing);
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
