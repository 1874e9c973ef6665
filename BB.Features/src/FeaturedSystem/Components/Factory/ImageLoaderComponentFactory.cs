/*
 * Builds image loader components by classifying the DTO's image reference into an asset type and
 * rejecting references that fit none. Classification is by prefix, ignoring case, and is checked
 * in order: empty, library, web, then the product asset prefixes from dynamic config.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using DynamicConfig;
using System;
using System.Linq;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public class ImageLoaderComponentFactory : ComponentFactoryBase
	{
		private const string Http = "http:";
		private const string Https = "https:";
		private const string RelativePath = "../";
		private readonly string[] _productAssetsPrefix;

		public ImageLoaderComponentFactory(IComponentActionsFactory actionsFactory, IDynamicConfig dynamicConfig) :
			base(actionsFactory)
		{
			// The prefix array is fetched once, when the factory is constructed, and this instance
			// keeps using that array.
			_productAssetsPrefix = dynamicConfig.GetArrayOf<string>("featured_system:product_assets");
		}

		public override ComponentType SupportedComponent => ComponentType.ImageLoader;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			var image = component.data.img;
			ComponentAssetType componentAssetType = ResolveComponentAssetType(image);
			switch (componentAssetType)
			{
				case ComponentAssetType.Lib:
					image = FeaturedSystemHelper.AsLibraryScene(image);
					// Library references are rewritten into a library scene name and then built
					// like web ones, keeping the Lib type.
					goto case ComponentAssetType.Web;
				case ComponentAssetType.Web:
				case ComponentAssetType.Promos:
				case ComponentAssetType.NoAsset:
					return new ImageLoaderComponent(image, componentAssetType);
				// Unknown, and any other asset type value, ends here and throws.
				default:
					throw new InvalidComponentException(ComponentType.ImageLoader,
						"Image loader should not reference featured as asset " +
						"or asset type is invalid");
			}
		}

		private ComponentAssetType ResolveComponentAssetType(string image)
		{
			// A null or empty image gives NoAsset, so a component without an image is still built.
			if (image.IsNullOrEmpty())
			{
				return ComponentAssetType.NoAsset;
			}
			if (image.StartsWith("LIB_", StringComparison.OrdinalIgnoreCase))
			{
				return ComponentAssetType.Lib;
			}
			if (image.StartsWith(Http, StringComparison.OrdinalIgnoreCase) ||
				image.StartsWith(Https, StringComparison.OrdinalIgnoreCase) ||
				image.StartsWith(RelativePath, StringComparison.OrdinalIgnoreCase))
			{
				return ComponentAssetType.Web;
			}
			// For example, with "promo_" configured, "Promo_banner" gives Promos because case is
			// ignored. A reference matching no prefix gives Unknown, which Create rejects.
			return _productAssetsPrefix.Any(x => image.StartsWith(x, StringComparison.OrdinalIgnoreCase)) ?
				ComponentAssetType.Promos : ComponentAssetType.Unknown;
		}
	}
}
