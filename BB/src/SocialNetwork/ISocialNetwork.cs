/*
 * Social network contract covering authentication, logout, fetching the current user, friend
 * invites, permission checks and requests, and deferred deep links. It raises events when the user
 * becomes unauthorized or changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Facebook;

namespace BB.SocialNetwork
{
    public interface ISocialNetwork
    {
        event Action UserUnauthorized;
        event Action UserChanged;

        string[] GrantedPermissions { get; }
        string Api { get; }

        SocialNetworkType SocialNetworkType { get; }

        Task<SocialNetworkUserInfo> AuthenticateAsync();

        Task LogoutAsync();

        Task<SocialNetworkUserInfo> GetMeAsync();

        Task<SocialNetworkInvite> InviteFriendsAsync(ISocialMessage message, IEnumerable<string> requestTokens);

        Task<SocialNetworkInvite> InviteNonPlayingFriendsAsync(ISocialMessage message);

        /// <summary>
        /// permission is a params array, so one request can ask for several permissions.
        /// </summary>
        Task<bool> RequestPermissionAsync(SocialNetworkPermissionRequestSource source, params SocialNetworkPermission[] permission);

        Task<bool> HasPermissionAsync(SocialNetworkPermission permission);

        Task<string> FetchDeferedDeepLinksAsync();
    }
}
