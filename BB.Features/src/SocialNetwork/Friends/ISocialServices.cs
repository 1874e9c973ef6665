/*
 * Two friends center helpers. One builds a display name from the current user's profile, truncated
 * to a length limit. The other loads another user's data and opens that user's inventory on the
 * user info tab.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Inventory;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Models;
using Core;

namespace BB.Features.SocialNetwork.Friends
{
    public class NewFriendsCenterUserNameResolver : INewFriendsCenterUserNameResolver
    {
        private readonly GameSession _gameSession;

        public NewFriendsCenterUserNameResolver(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public string GetUserName(int nameLength)
        {
            // Prefers the default Facebook first name when the profile has one, and trims the
            // chosen name before its length is checked.
            var userName = (_gameSession.UserProfile.HasDefaultFacebookFirstName
                    ? _gameSession.UserProfile.DefaultFacebookFirstName
                    : _gameSession.UserProfile.UserName).Trim();

            // nameLength must be at least 3 for the substring. For example, nameLength 10 and a
            // 14-character name keep the first 7 characters plus "...", 10 characters in all; the
            // trim before the ellipsis can make the result shorter.
            if (userName.Length > nameLength)
            {
                return userName.Substring(0, nameLength - 3).Trim() + "...";
            }

            return userName;
        }
    }

    public class OpenSocialUserInventoryCommand : IOpenSocialUserInventoryCommand
    {
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;

        public OpenSocialUserInventoryCommand(ISocialNetworkFriendsCommunicationService friendsCommunicationService, IOpenFriendInventoryCommand openFriendInventoryCommand)
        {
            _friendsCommunicationService = friendsCommunicationService;
            _openFriendInventoryCommand = openFriendInventoryCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, string userId, IViewContext viewContext)
        {
            OperationResult<FriendsCenterUserModel> operationResult = await _friendsCommunicationService
                .GetUserDataAsync(userId, "User Profile", viewContext, controller.StopToken);

            // A cancelled lookup ends the command without opening anything.
            if (operationResult.IsCancelled)
            {
                return;
            }

            FriendsCenterUserModel model = operationResult.Result;

            // Builds the model from the fetched profile, frame and friend relation, but uses the
            // userId passed in rather than one taken from the result.
            await _openFriendInventoryCommand.ExecuteAsync(
                controller,
                InventoryTab.UserInfo,
                new UserModel(model.Profile.UserName, userId, model.Profile.Avatar, model.FrameId, model.Relations.IsFriend),
                viewContext);
        }
    }
}
