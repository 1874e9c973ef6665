/*
 * Decides whether a feature should be run by VideoFeatureController and builds one if so. Only
 * features that are not full screen and contain at least one video component qualify. Every other
 * feature gets an empty OperationResult.
 */
namespace BB.Features.Video
{
    using System.Linq;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Components.Model;
    using BB.Features.FeaturedSystem.Controller;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
    using BB.Features.FeaturedSystem.Modules.VideoLoader.Components;
    using Core;

    public class VideoFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public VideoFeatureControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature,
            IViewContext viewContext)
        {
            // A full-screen feature is rejected before its components are checked, and Any stops
            // at the first video component.
            if (!feature.FullScreen && feature.Components.Any(IsVideoComponent))
            {
                // This passes the feature along with two flags set to true.
                var parameters = new FeatureControllerParameters(feature, true, true);
                return new OperationResult<FeatureControllerBase>(await _controllerFactory
                    .CreateEx<VideoFeatureController, FeatureControllerParameters>(parameters)
                    .WithContext(viewContext)
                    .BuildAsync());
            }

            // An OperationResult built without a value is how this factory says it made no
            // controller.
            return new OperationResult<FeatureControllerBase>();
        }

        private static bool IsVideoComponent(ComponentModel componentModel)
        {
            switch (componentModel)
            {
                case ImageLoaderComponent component:
                    // An image component counts as video only when it is a promo asset whose path
                    // ends in ".mp4". The check is case-sensitive, so ".MP4" does not match.
                    return component.AssetType == ImageLoaderAssetType.Promos && component.Image.EndsWith(".mp4");
                case VideoLoaderComponent _:
                    // Every video loader component counts, whatever its settings.
                    return true;
                default:
                    return false;
            }
        }
    }
}
