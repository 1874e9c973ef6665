/*
 * Produces an Interrupt link result that runs the social user inventory command.
 * action.Destination is passed to the command as-is, without parsing, and the command runs only
 * when the returned delegate is invoked.
 */
using BB.Features.Quests;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.SocialNetwork.Friends;
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class FriendsProfileNavigationHandler : IFriendsProfileNavigationHandler
    {
        private readonly IOpenSocialUserInventoryCommand _openSocialUserInventoryCommand;

        public FriendsProfileNavigationHandler(IOpenSocialUserInventoryCommand openSocialUserInventoryCommand)
        {
            _openSocialUserInventoryCommand = openSocialUserInventoryCommand;
        }

        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext)
        {
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                _openSocialUserInventoryCommand.ExecuteAsync(controller, action.Destination, viewContext));
        }
    }
}
