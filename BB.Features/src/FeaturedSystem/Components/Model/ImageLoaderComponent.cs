/*
 * Holds an image path and its asset type; ImageLoaderComponentBinder switches on AssetType to pick
 * a remote, web, promo or no-op loader.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ImageLoaderComponent : ComponentModel
    {
        public readonly string Image;
        public readonly ComponentAssetType AssetType;

        public ImageLoaderComponent(string image, ComponentAssetType assetType)
            : base(ComponentType.ImageLoader)
        {
            Image = image;
            AssetType = assetType;
        }
    }
}
