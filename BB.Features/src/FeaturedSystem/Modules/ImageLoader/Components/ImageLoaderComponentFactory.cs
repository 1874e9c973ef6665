/*
 * Builds ImageLoaderComponent models from component DTOs by classifying the img string into an
 * asset and an asset type, and converts the attached asset DTO separately. The classification
 * checks, in order: empty, a LIB_ prefix, an http, https or relative URL, a .mp4 suffix, and
 * finally the product asset prefixes read from dynamic config. Anything else throws
 * InvalidComponentException.
 */
using System;
using System.Linq;
using BB.Features.Assets.Dto;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using DynamicConfig;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Components
{
    public class ImageLoaderComponentFactory : ComponentFactoryBase
    {
        private const string Http = "http:";
        private const string Https = "https:";
        private const string RelativePath = "../";

        private readonly IAssetDtoConverter _assetDtoConverter;
        /// <summary>
        /// The prefixes are read once in the constructor, so later config changes are not seen by
        /// this factory.
        /// </summary>
        private readonly string[] _productAssetsPrefix;

        public ImageLoaderComponentFactory(IComponentActionsFactory actionsFactory, IDynamicConfig dynamicConfig, IAssetDtoConverter assetDtoConverter)
            : base(actionsFactory)
        {
            _assetDtoConverter = assetDtoConverter;
            _productAssetsPrefix = dynamicConfig.GetArrayOf<string>("featured_system:product_assets");
        }

        public override ComponentType SupportedComponent => ComponentType.ImageLoader;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var image = component.data.img;
            var (asset, assetType) = ResolveComponentAssetType(image);
            var assetModel = _assetDtoConverter.Convert(component.data.asset_dto);
            return new ImageLoaderComponent(asset, assetType, assetModel);
        }

        private (string asset, ImageLoaderAssetType assetType) ResolveComponentAssetType(string image)
        {
            // An empty or missing image is not an error; it yields NoAsset with an empty asset
            // string.
            if (image.IsNullOrEmpty())
            {
                return (string.Empty, ImageLoaderAssetType.NoAsset);
            }

            // The prefix match ignores case, so "lib_x" also counts, and the name is converted to
            // a library scene.
            if (image.StartsWith("LIB_", StringComparison.OrdinalIgnoreCase))
            {
                return (FeaturedSystemHelper.AsLibraryScene(image), ImageLoaderAssetType.Lib);
            }

            if (image.StartsWith(Http, StringComparison.OrdinalIgnoreCase)
                || image.StartsWith(Https, StringComparison.OrdinalIgnoreCase)
                || image.StartsWith(RelativePath, StringComparison.OrdinalIgnoreCase))
            {
                return (image, ImageLoaderAssetType.Web);
            }

            // Example: "promo/intro.mp4" becomes a Promos asset even without a product prefix.
            // This suffix check is case-sensitive, unlike the prefix checks.
            if (image.EndsWith(".mp4"))
            {
                return (image, ImageLoaderAssetType.Promos);
            }

            if (_productAssetsPrefix.Any(x => image.StartsWith(x, StringComparison.OrdinalIgnoreCase)))
            {
                return (image, ImageLoaderAssetType.Promos);
            }

            // This is reached for any non-empty image that matches no rule, for example a bare
            // name without a configured prefix.
            throw new InvalidComponentException(ComponentType.ImageLoader, $"Image loader should not reference featured as asset or asset type is invalid");
        }
    }
}
