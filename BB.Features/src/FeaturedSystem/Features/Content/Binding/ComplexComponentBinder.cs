/*
 * Turns a complex component into a content view set on a featured view facade, either from a
 * preloaded model or by loading it at bind time. The preload path wraps the component in a
 * PreloadComplexComponentModel that the preloader fills, and OnBind later builds the view from
 * that model's factory. The async bind path uses the component's AssetModel, or else its Asset
 * string and type. For stored features it fetches the referenced feature and uses that feature's
 * rendering asset instead. A view that fails to load on the async path raises
 * ComponentLoadException.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ComplexComponentBinder : ScopedComponentBinderBase<ComplexComponent>
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(ComplexComponentBinder));
        private readonly IFeaturedViewProvider _featuredViewProvider;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IComplexComponentPreloader _complexComponentPreloader;

        public ComplexComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
            IFeaturedViewProvider featuredViewProvider,
            IFeaturesFetcher featuresFetcher,
            IComplexComponentPreloader complexComponentPreloader) : base(ComponentType.ComplexComponent, featuredSystemPreloadingSettings)
        {
            _featuredViewProvider = featuredViewProvider;
            _featuresFetcher = featuresFetcher;
            _complexComponentPreloader = complexComponentPreloader;
        }

        protected override async Task<PreloadComponentModel> OnPreloadAsync(ComplexComponent component)
        {
            var preloadComplexModel = new PreloadComplexComponentModel(component);
            await _complexComponentPreloader.PreloadAsync(preloadComplexModel, CancellationToken.None);
            return preloadComplexModel;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The cast throws InvalidCastException for any model other than the
            // PreloadComplexComponentModel that OnPreloadAsync returns.
            var preloadedComplexModel = (PreloadComplexComponentModel)preloadComponent;
            var operation = preloadedComplexModel.AssetViewFactory();
            // Unlike the async path, an incomplete operation is ignored here: no content is set
            // and nothing is thrown.
            if (operation.IsCompleted)
            {
                viewFacade.SetupContent(operation.Result);
            }
        }

        protected override async Task OnBindAsync(ComplexComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // A component with neither an AssetModel nor a non-empty Asset string is skipped with
            // only a debug log. It is not treated as a failure.
            if (ComponentHasNoAsset(component))
            {
                Log.Debug("Complex component has no asset associated");
                return;
            }

            // AssetModel wins over Asset when both are set.
            if (component.AssetModel != null)
            {
                await CreateAndSetupViewAsync(component.ComponentId, component.AssetModel, viewFacade, CancellationToken.None);
            }
            else
            {
                if (component.AssetType == FeatureAssetType.StoredFeature)
                {
                    // For stored features, the Asset string holds the decimal id of another
                    // feature. ulong.Parse throws FormatException for non-numeric text and
                    // OverflowException for negative or too-large numbers.
                    var id = ulong.Parse(component.Asset);
                    var innerFeature = _featuresFetcher.Fetch(id);
                    if (innerFeature == null)
                    {
                        ThrowComponentLoadException($"Cannot load feature id: {id}, component id: {component.ComponentId}");
                        return;
                    }

                    // Only one level of reference is followed. The inner feature's own AssetModel,
                    // or else its Asset and AssetType, are loaded directly.
                    if (innerFeature.RenderingModel.AssetModel != null)
                    {
                        await CreateAndSetupViewAsync(component.ComponentId, innerFeature.RenderingModel.AssetModel, viewFacade, CancellationToken.None);
                    }
                    else
                    {
                        await CreateAndSetupViewAsync(component.ComponentId, innerFeature.RenderingModel.Asset, innerFeature.RenderingModel.AssetType, viewFacade, CancellationToken.None);
                    }
                }
                else
                {
                    await CreateAndSetupViewAsync(component.ComponentId, component.Asset, component.AssetType, viewFacade, CancellationToken.None);
                }
            }
        }

        private async Task CreateAndSetupViewAsync(ulong componentId, AssetModel assetModel, IFeaturedViewFacade viewFacade, CancellationToken token)
        {
            var result = await _featuredViewProvider.GetAsync(assetModel, token);
            // A cancelled token releases any produced view instead of setting it up.
            if (token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            // The AssetModel's Description is what the error message names as the asset.
            SetupView(result, viewFacade, assetModel.Description, componentId);
        }

        private async Task CreateAndSetupViewAsync(ulong componentId, string asset, FeatureAssetType assetType, IFeaturedViewFacade viewFacade, CancellationToken token)
        {
            var result = await _featuredViewProvider.GetAsync(asset, assetType, token);
            if (token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            SetupView(result, viewFacade, asset, componentId);
        }

        private static void SetupView(OperationResult<IContentView> createOperation, IFeaturedViewFacade viewFacade, string assetId, ulong componentId)
        {
            // An incomplete result is a hard failure here. It surfaces as ComponentLoadException
            // tagged with ComponentType.ComplexComponent.
            if (createOperation.IsCompleted)
            {
                viewFacade.SetupContent(createOperation.Result);
            }
            else
            {
                ThrowComponentLoadException($"Cannot load asset: {assetId}, component id: {componentId}");
            }
        }

        private static void ThrowComponentLoadException(string message)
        {
            throw new ComponentLoadException(ComponentType.ComplexComponent, message);
        }

        private static bool ComponentHasNoAsset(ComplexComponent component)
        {
            return component.AssetModel == null && string.IsNullOrEmpty(component.Asset);
        }
    }
}
