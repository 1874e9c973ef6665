/*
 * Popup that shows the craft progress map. It finds a scroll area, a rewards container, the
 * progress map and a close button under its root node and wraps each one. Showing and hiding
 * switch the "popup" control component to its "open" or "close" state and complete when that
 * switch does.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Craft.MiniGame.ProgressMap.Views.Components;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    internal class CraftProgressMapPopupView : Popup<Unit>, ICraftProgressMapPopupView
    {
        private readonly Monosyne.Scene.Components.IControlComponentHolder _popupStates;

        public CraftProgressMapPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // A verified lookup, so a layout without a "popup" node fails when the view is built
            // rather than when it is first shown.
            _popupStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("popup");

            ScrollAreaComponent = new ScrollAreaComponent(rootNode);
            RewardsComponent =
                global::BB.Features.Common.Extension.RewardsComponentExtensions.FindAndWrapWithRewardsComponent(
                    rootNode, "rewards_cont");
            ProgressMapComponent =
                new CraftProgressMapComponent(rootNode);

            // The close button's handling is left to the Popup base class.
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
        }

        public ICraftProgressMapComponent ProgressMapComponent { get; }
        public IRewardsComponent RewardsComponent { get; }
        public IScrollAreaComponent ScrollAreaComponent { get; }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("open");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("close");
        }
    }
}
