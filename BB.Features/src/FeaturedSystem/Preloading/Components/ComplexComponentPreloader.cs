/*
 * Preloads the asset behind a complex component, which can come in three forms: an inline asset
 * model, the id of a stored feature, or an asset string with its asset type. For the chosen form
 * it runs the matching preload on the featured-view preload command. It also stores a factory that
 * later builds the preloaded view through the create command. Failures are recorded as messages in
 * the model's errors aggregator, and IsAssetResourcePreloaded records whether the resource preload
 * succeeded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Preloading.Components
{
    public class ComplexComponentPreloader : FeatureComponentPreloaderBase<PreloadComplexComponentModel>,
        IComplexComponentPreloader
    {
        private readonly IPreloadFeaturedViewCommand _preloadFeaturedViewCommand;
        private readonly ICreatePreloadedFeaturedViewCommand _createPreloadedFeaturedViewCommand;
        private readonly IFeaturesFetcher _featuresFetcher;

        public ComplexComponentPreloader(
            IErrorHandler errorHandler, 
            IPreloadFeaturedViewCommand preloadFeaturedViewCommand, 
            ICreatePreloadedFeaturedViewCommand createPreloadedFeaturedViewCommand,
            IFeaturesFetcher featuresFetcher) : base(errorHandler)
        {
            _preloadFeaturedViewCommand = preloadFeaturedViewCommand;
            _createPreloadedFeaturedViewCommand = createPreloadedFeaturedViewCommand;
            _featuresFetcher = featuresFetcher;
        }

        protected override ComponentType SupportedType => ComponentType.ComplexComponent;

        protected override async Task OnPreloadAsync(PreloadComplexComponentModel preloadComponentModel,
            CancellationToken token)
        {
            ComplexComponent component = preloadComponentModel.ComplexComponent;
            PreloadErrorsAggregator errorsAggregator = preloadComponentModel.ErrorsAggregator;

            // A null AssetModel together with a null or empty Asset leaves nothing to load, so the
            // method returns without setting a factory or the preloaded flag.
            if (ComponentHasNoAsset(component))
            {
                errorsAggregator.AddError("Complex component has no asset associated");
                return;
            }

            Func<OperationResult<BB.Assets.IContentView>> assetViewFactory;
            OperationResult<bool> preloadingResult;
            // AssetModel takes precedence: when it is set, Asset and AssetType are ignored.
            if (component.AssetModel != null)
            {
                assetViewFactory = () => _createPreloadedFeaturedViewCommand.Execute(component.AssetModel);

                preloadingResult = await PreloadResourceAsync(
                    () => _preloadFeaturedViewCommand.ExecuteAsync(component.AssetModel, token), errorsAggregator,
                    "Can not load asset.", token);
            }
            else if (component.AssetType == FeatureAssetType.StoredFeature)
            {
                // For a stored feature, Asset holds the numeric feature id, so "12345" parses to
                // 12345. A non-numeric value throws FormatException, and "-1" throws
                // OverflowException.
                var featureId = ulong.Parse(component.Asset);
                FeatureModel? feature = _featuresFetcher.Fetch(featureId);
                // A feature that cannot be fetched records an error naming both the feature id and
                // the component id, and the method returns before any factory is stored.
                if (feature == null)
                {
                    errorsAggregator.AddError(
                        $"Cannot load feature id: {featureId}, component id: {component.ComponentId}");
                    return;
                }

                // The lambda captures the fetched feature, so the view is later created from the
                // same rendering model that was preloaded.
                assetViewFactory = () => _createPreloadedFeaturedViewCommand.Execute(feature.RenderingModel);

                preloadingResult = await PreloadResourceAsync(
                    () => _preloadFeaturedViewCommand.ExecuteAsync(feature.RenderingModel, token), errorsAggregator,
                    "Can not load asset.", token);
            }
            else
            {
                // For any other asset type, the raw Asset string and its type go to both the
                // create and the preload commands.
                assetViewFactory =
                    () => _createPreloadedFeaturedViewCommand.Execute(component.Asset, component.AssetType);

                preloadingResult = await PreloadResourceAsync(
                    () => _preloadFeaturedViewCommand.ExecuteAsync(component.Asset, component.AssetType, token),
                    errorsAggregator,
                    "Can not load asset.", token);
            }

            // The factory only runs when something invokes it, so view creation is deferred past
            // this preload.
            preloadComponentModel.AssetViewFactory = assetViewFactory;
            // After cancellation, PreloadResourceAsync hands back a new empty result in place of
            // the command's result.
            preloadComponentModel.IsAssetResourcePreloaded = preloadingResult.IsCompletedAndResultTrue();
        }

        private static bool ComponentHasNoAsset(ComplexComponent component)
        {
            return component.AssetModel == null && string.IsNullOrEmpty(component.Asset);
        }
    }
}
