/*
 * Builds the ban controller for the features that show one. A feature whose id is one of three
 * fixed values gets a UserBanController built with that feature and the given view context. Any
 * other feature gets a result created without a controller.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System.Threading.Tasks;

namespace BB.App.Login
{
    internal class UserBanControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public UserBanControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            // Only these three feature ids are matched; the list is closed.
            if (feature.Id == 1333 ||
                feature.Id == 1332
                || feature.Id == 220148)
            {
                FeatureControllerParameters parameters = new FeatureControllerParameters(feature);

                UserBanController controller = await _controllerFactory.CreateEx<UserBanController, FeatureControllerParameters>(parameters).WithContext(viewContext).BuildAsync();
                return new OperationResult<FeatureControllerBase>(controller);
            }

            // Built without a controller, so callers receive no UserBanController for any other
            // feature.
            return new OperationResult<FeatureControllerBase>();
        }
    }
}
