/*
 * Builds ComplexComponent models. The DTO's embedded asset description is converted into an
 * AssetModel, and the asset name and its type are resolved separately from the string asset and
 * the feature id.
 */
using System;
using BB.Features.Assets.Dto;
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class ComplexComponentFactory : ComponentFactoryBase
    {
        public override ComponentType SupportedComponent => ComponentType.ComplexComponent;

        private readonly IAssetDtoConverter _assetDtoConverter;

        public ComplexComponentFactory(IComponentActionsFactory actionsFactory, IAssetDtoConverter assetDtoConverter)
            : base(actionsFactory)
        {
            _assetDtoConverter = assetDtoConverter;
        }

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            AssetModel asset = _assetDtoConverter.Convert(component.data.asset_dto);

            (string path, FeatureAssetType type) = ResolveAsset(component.data.asset, component.data.feature_id);

            return new ComplexComponent(path, type, asset);
        }

        /// <summary>
        /// With no asset string, a positive feature id becomes a stored-feature reference (id 42
        /// gives "42", StoredFeature), and an id of 0 gives an empty Other asset. A name starting
        /// with "LIB_" (ordinal, so case-sensitive) goes through AsLibraryScene and is typed
        /// Remote. Any other name goes through StripSwfPostfixIfAny and is typed Other.
        /// </summary>
        private static (string asset, FeatureAssetType type) ResolveAsset(
            string asset, ulong featureId)
        {
            if (string.IsNullOrEmpty(asset))
            {
                return featureId > 0ul
                    ? (featureId.ToString(), FeatureAssetType.StoredFeature)
                    : (string.Empty, FeatureAssetType.Other);
            }

            return asset.StartsWith("LIB_", StringComparison.Ordinal)
                ? (asset.AsLibraryScene(), FeatureAssetType.Remote)
                : (asset.StripSwfPostfixIfAny(), FeatureAssetType.Other);
        }
    }
}
