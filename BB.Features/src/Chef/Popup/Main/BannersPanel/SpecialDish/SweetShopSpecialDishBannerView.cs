/*
 * Sweet-shop variant of the special-dish banner that changes only how the chest reward banner is
 * built and placed.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class SweetShopSpecialDishBannerView : ChefSpecialDishBannerView
    {
        /// <summary>
        /// Holds its own copies of the factory, placeholder and current banner, since the base
        /// class keeps these private.
        /// </summary>
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly ContainerNode _rewardBannerPlaceholder;
        private IContentView _rewardsBanner;

        public SweetShopSpecialDishBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager,
                                              IRemoteResourceLoader remoteResourceLoader, IStyleUiViewFactory styleUiViewFactory) : base(rootNode, contentManager, remoteResourceLoader, styleUiViewFactory) {
            _styleUiViewFactory = styleUiViewFactory;
            _rewardBannerPlaceholder =
                rootNode.FindById<ContainerNode>("styled_ui_special_placeholder");
        }
        
        /// <summary>
        /// Uses the factory overload that takes no size, then adds the banner with scaling and
        /// widens the placeholder horizontally to fit it. The previous banner is disposed only when
        /// creation succeeds.
        /// </summary>
        protected override void SetupStyleUiReward(StyleUiModel model) {
            if (_styleUiViewFactory.TryCreateRemoteView(model, out var rewardsBanner)) {
                _rewardBannerPlaceholder.RemoveChild(_rewardsBanner, ComponentRemoveMode.Dispose);
                _rewardBannerPlaceholder.AddWithScalingAndExpandContainerHorizontally(rewardsBanner);
                _rewardsBanner = rewardsBanner;
            }
        }
    }
}
