/*
 * Handles ShowNativeRateUsPopup by asking the rate-us service to show the system popup. Only if
 * the service reports that the popup was shown does it record a featured-system impression. The
 * impression comes from the repository's feature model when one exists; otherwise a fallback using
 * EventTrigger.Undefined and the bare feature id is processed.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Controllers;
    using BB.Environment;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Features;
    using System.Threading.Tasks;

    public class ShowSystemRateUsPopupActionHandler : IClientMethodHandler
    {
        private readonly ISystemRateUsService _systemRateUsService;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;

        public ShowSystemRateUsPopupActionHandler(ISystemRateUsService systemRateUsService, IFeatureWorkflowProcessor featureWorkflowProcessor, IFeaturedSystemRepository featuredSystemRepository)
        {
            _systemRateUsService = systemRateUsService;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _featuredSystemRepository = featuredSystemRepository;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.ShowNativeRateUsPopup;
        }

        public async Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            ulong featureId = action.ComponentModel.FeatureId;
            // The impression model is looked up before the popup is shown, and a missing feature
            // leaves it null.
            Features.Model.ImpressionModel impressionModel = null;

            if (_featuredSystemRepository.TryGet(featureId,out Features.Model.FeatureModel featureModel))
	        {
                impressionModel = featureModel.ImpressionModel;
	        }

            bool isPopupShown = await _systemRateUsService.ShowPopupAsync();

            // A false result from the service means no impression of either kind is processed.
            if (isPopupShown) 
            {
                if (impressionModel != null)
                {
                    _featureWorkflowProcessor.ProcessImpression(impressionModel);
                }
                else
                {
                    // Should not happen, but for sure to not loose any impression
                    _featureWorkflowProcessor.ProcessImpression(EventTrigger.Undefined, featureId);
                }
            }
        }
    }
}
