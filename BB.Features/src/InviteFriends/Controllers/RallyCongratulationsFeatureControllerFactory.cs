/*
 * Checks a feature model's asset name and, on a match, has the shared controller factory build a
 * RallyCongratulationsFeatureController tied to the given view context, returning it wrapped in an
 * operation result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using Core.Utils;

namespace BB.Features.InviteFriends.Controllers
{
    /// <summary>
    /// Builds the congratulations controller only for the "PopupIncentivizedRallyRewards" asset.
    /// </summary>
    public class RallyCongratulationsFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public RallyCongratulationsFeatureControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }
        
        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            // String equality here is ordinal and case-sensitive, so a differently cased asset
            // name does not match.
            if (feature.Asset == "PopupIncentivizedRallyRewards")
            {
                // The parameters carry only the feature model; the controller's other constructor
                // dependencies must come from the controller factory.
                var parameters = new FeatureControllerParameters(feature);

                // Unlike the invite factory, no component is checked before building, so any
                // feature with this asset gets a controller.
                var controller = await _controllerFactory
                    .CreateEx<RallyCongratulationsFeatureController, FeatureControllerParameters>(parameters)
                    .WithContext(viewContext).BuildAsync();
                
                return new OperationResult<FeatureControllerBase>(controller);
            }

            // Any other asset gives an empty result so another factory can claim the feature.
            return new OperationResult<FeatureControllerBase>();
        }
    }
}
