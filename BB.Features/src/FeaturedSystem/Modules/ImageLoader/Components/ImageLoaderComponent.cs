/*
 * Holds the data of an image loader component in readonly fields set once by the constructor: the
 * image string, its asset type and an asset model that may be null.
 */
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Components
{
    public class ImageLoaderComponent : ComponentModel
    {
        public readonly string Image;
        public readonly ImageLoaderAssetType AssetType;
        public readonly AssetModel AssetModel;

        public ImageLoaderComponent(string image, ImageLoaderAssetType assetType, AssetModel assetModel) :
            base(ComponentType.ImageLoader)
        {
            Image = image;
            AssetType = assetType;
            AssetModel = assetModel;
        }
    }
}
