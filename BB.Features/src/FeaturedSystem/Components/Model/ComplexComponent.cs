/*
 * Immutable model for a complex component: the resolved asset string, how to interpret it (stored
 * feature, remote or other), and the converted asset model.
 */
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class ComplexComponent : ComponentModel
    {
        public readonly string Asset;
        public readonly FeatureAssetType AssetType;
        public readonly AssetModel AssetModel;

        public ComplexComponent(string asset, FeatureAssetType assetType, AssetModel assetModel) : base(ComponentType.ComplexComponent)
        {
            Asset = asset;
            AssetType = assetType;
            AssetModel = assetModel;
        }
    }
}
