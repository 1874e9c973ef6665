/*
 * Detects a social-network login into an account different from the last one recorded, reports it,
 * and asks the player to confirm who they are. ExecuteAsync checks the enabled flag and the
 * AuthenticationInfo state, files an error report, then awaits a popup showing the current
 * profile's avatar and user name. Only if that popup completes with IncorrectUser does it await a
 * second popup about switching accounts. Both popups use the DefaultNoTapOutside showing behavior.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.IdentityVerification.Views;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.IdentityVerification
{
    internal sealed class VerifyIdentityCommand : IVerifyIdentityCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly AuthenticationInfo _authenticationInfo;
        private readonly IErrorHandler _errorHandler;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly GameSession _gameSession;
        /// <summary>
        /// Captured from the settings at construction, so a command keeps the value it was built
        /// with.
        /// </summary>
        private readonly bool _enabled;

        public VerifyIdentityCommand(
            IShowPopupCommand showPopupCommand,
            IErrorHandler errorHandler,
            IIdentityVerificationSettings identityVerificationSettings,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            AuthenticationInfo authenticationInfo,
            GameSession gameSession)
        {
            _showPopupCommand = showPopupCommand;
            _errorHandler = errorHandler;
            _avatarViewModelFactory = avatarViewModelFactory;
            _authenticationInfo = authenticationInfo;
            _gameSession = gameSession;
            _enabled = identityVerificationSettings.Enabled;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // Example: enabled, LoginType SocialNetwork, LastUserId "a" and UserId "b" passes. A
            // UserId equal to LastUserId under ordinal comparison, an empty LastUserId, or any
            // other login mode returns early. UserId is dereferenced by Equals, so it is expected
            // to be non-null once the earlier checks pass.
            var canVerifyIdentity =
                _enabled
                && _authenticationInfo.LoginType == LoginMode.SocialNetwork
                && !_authenticationInfo.IsFirstLaunch
                && !_authenticationInfo.UserId.Equals(_authenticationInfo.LastUserId, StringComparison.Ordinal);

            if (!canVerifyIdentity)
            {
                return;
            }

            // The report is filed before any popup, so it is sent whatever the player answers and
            // even if the wait is later cancelled.
            ReportError(_authenticationInfo.UserId, _authenticationInfo.LastUserId);

            var identityVerificationResult = await ShowIdentityVerificationPopupAsync(viewContext, token);

            // A result that did not complete counts as not an incorrect user, so no follow-up
            // popup appears.
            var isIncorrectUser =
                identityVerificationResult.IsCompleted
                && identityVerificationResult.Result == IdentityVerificationPopupResult.IncorrectUser;

            if (isIncorrectUser)
            {
                await ShowHowToSwitchAccountsPopupAsync(viewContext, token);
            }
        }

        private void ReportError(string userId, string lastUserId)
        {
            // Both IDs are wrapped in quotes, so an empty ID still shows up as '' in the report.
            var description = $"Login into a different account occurred. Current user ID: '{userId}', " +
                              $"last user ID: '{lastUserId}'";

            var reportableError = new ErrorHandling.ErrorReporter.ReportableError(
                100601,
                description);

            _errorHandler.Handle(reportableError);
        }

        private Task<OperationResult<IdentityVerificationPopupResult>> ShowIdentityVerificationPopupAsync(
            IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Built before the popup is shown; the setup callback uses it along with the user
            // name, and both are read from the current game session's profile.
            var viewModel = _avatarViewModelFactory.Create(_gameSession.UserProfile.Avatar, -1);

            return
                _showPopupCommand.CreateAndShowPopupAsync<IIdentityVerificationPopup, IdentityVerificationPopupResult>(
                    viewContext,
                    cancellationToken,
                    popup =>
                    {
                        popup.SetTitle("Is that you?");
                        popup.SetAvatarModel(viewModel);
                        popup.SetUserName(_gameSession.UserProfile.UserName);
                    },
                    showingBehavior: ShowingBehaviors.DefaultNoTapOutside);
        }

        private Task ShowHowToSwitchAccountsPopupAsync(
            IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Unit means the popup yields no value; returning the task lets ExecuteAsync await it
            // before finishing.
            return
                _showPopupCommand.CreateAndShowPopupAsync<IHowToSwitchAccountPopup, Unit>(
                    viewContext,
                    cancellationToken,
                    popup => { popup.SetTitle("How to switch accounts"); },
                    showingBehavior: ShowingBehaviors.DefaultNoTapOutside);
        }
    }
}
