/*
 * Provides guest authentication backed by a single stored setting, the last guest user id.
 * LoginAsync always succeeds at once, building GUEST authentication data from that stored id with
 * no token. Save replaces the stored id with the platform user id of the account it receives.
 * LogoutAsync sets the stored id to null, so the next login no longer carries the previous guest
 * id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Settings;
using Core.Utils;

namespace BB.App.Login
{
    internal class GuestContext : IAuthenticationContext
    {
        private readonly ApplicationSettings _applicationSettings;

        public GuestContext(ApplicationSettings applicationSettings)
        {
            _applicationSettings = applicationSettings;
        }

        public Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken)
        {
            string userId = _applicationSettings.LastGuestUserId;
            return Task.FromResult(AuthenticationContextResult.Success(AuthenticationData.Create(OAuthType.GUEST, userId, null, loginData)));
        }

        public void Save(AccountDto accountDto)
        {
            _applicationSettings.LastGuestUserId.Value = accountDto.platform.userId;
        }

        public Task LogoutAsync()
        {
            _applicationSettings.LastGuestUserId.Value = null;
            return TaskUtils.CompletedTask;
        }
    }
}
