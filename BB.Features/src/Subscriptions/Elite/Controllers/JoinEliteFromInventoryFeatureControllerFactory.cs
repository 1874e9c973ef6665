/*
 * Creates the inventory Elite join controller only for product store features of subtype
 * Subscription whose events include SubscriptionEntry. For those it builds the controller in the
 * given view context and wraps it in an OperationResult. Any other feature gets an OperationResult
 * built with no controller.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Subscriptions.Elite.Controllers
{
    public class JoinEliteFromInventoryFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public JoinEliteFromInventoryFeatureControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            // All three conditions must hold. For example, a ProductStore Subscription feature
            // without the SubscriptionEntry trigger falls through to the result with no
            // controller.
            if (feature.Type == FeatureType.ProductStore && feature.SubType == FeatureSubType.Subscription &&
                feature.Events.Contains(EventTrigger.SubscriptionEntry))
            {
                var featureControllerParameters = new FeatureControllerParameters(feature, true, true);
                return new OperationResult<FeatureControllerBase>(await _controllerFactory
                    .CreateEx<JoinEliteFromInventoryFeatureController, FeatureControllerParameters>(featureControllerParameters)
                    .WithContext(viewContext)
                    .BuildAsync());
            }

            // The parameterless OperationResult carries no controller.
            return new OperationResult<FeatureControllerBase>();
        }
    }
}
