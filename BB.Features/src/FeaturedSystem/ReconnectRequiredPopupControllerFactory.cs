/*
 * Creates a ReconnectRequiredFeatureController only for features whose Asset is exactly
 * "PopupReconnectRequired", built in the given view context; every other feature gets an empty
 * result with no controller.
 */
namespace BB.Features.FeaturedSystem{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Controller;
    using BB.Features.FeaturedSystem.Features.Model;
    using Core;

    public class ReconnectRequiredPopupControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public ReconnectRequiredPopupControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            // Ordinal, case-sensitive comparison, so a differently cased asset name is not
            // matched.
            if (feature.Asset != "PopupReconnectRequired")
            {
                return new OperationResult<FeatureControllerBase>();
            }

            var featureParameters = new FeatureControllerParameters(feature, true, true);
            var featureController = await this._controllerFactory.CreateEx<ReconnectRequiredFeatureController, FeatureControllerParameters>(featureParameters)
                                            .WithContext(viewContext).BuildAsync();
            return new OperationResult<FeatureControllerBase>(featureController);
        }
    }
}
