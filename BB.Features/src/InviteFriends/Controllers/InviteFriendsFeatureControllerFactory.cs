/*
 * Creates the invite-friends featured controller for features whose asset is PopupInviteFriendsFS
 * and that carry a friends list component. Other assets get an empty result. The right asset with
 * a missing component or a null friends list throws ControllerFactoryException.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Modules.FriendsList.Components;
using Core;
using Core.Utils;

namespace BB.Features.InviteFriends.Controllers
{
    public class InviteFriendsFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;

        public InviteFriendsFeatureControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature,
            IViewContext viewContext)
        {
            var friendsComponent = feature.GetComponent<FriendsListComponent>(ComponentType.FriendsList);

            // The asset name is compared exactly, case included. The component fetched above is
            // not used on this branch.
            if (feature.Asset != "PopupInviteFriendsFS")
            {
                return new OperationResult<FeatureControllerBase>();
            }

            if (friendsComponent?.Friends != null)
            {
                var parameters = new FeatureControllerParameters(feature);

                // Built with the feature wrapped in parameters and bound to the caller's view
                // context.
                var controller = await _controllerFactory
                    .CreateEx<FeaturedSystemInviteFriendsController, FeatureControllerParameters>(parameters)
                    .WithContext(viewContext).BuildAsync();
                
                return new OperationResult<FeatureControllerBase>(controller);
            }

            throw new ControllerFactoryException("Friends component is empty or invalid");
        }
    }
}
