/*
 * A popup that displays rewards through RewardComponent, which callers fill, and closes via
 * btn_collect with no result value. The back button is ignored, and HideAsync returns the task of
 * the hide transition.
 */
using System.Threading.Tasks;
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

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal class MarketPurchaseCompletePopupView : PopupViewBase<Unit>, IMarketPurchaseCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public MarketPurchaseCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            RewardComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");

            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"), Unit.Nothing);

            IgnoreBackButton();
        }

        public IRewardsComponent RewardComponent { get; }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        /// <summary>
        /// The show state is set before base showing runs, the reverse of the discount activation
        /// popup.
        /// </summary>
        protected override void OnShowing()
        {
            _popupStates.ToState("show");

            base.OnShowing();
        }
    }
}
