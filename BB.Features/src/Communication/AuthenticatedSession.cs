/*
 * Holds a read-only set of capability flags for the signed-in account: which platform it belongs
 * to and which features (sharing, friends, avatar, invites, connect gift and so on) the client may
 * offer. All values are fixed at construction.
 */
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication
{
    public class AuthenticatedSession
    {
        public readonly Platform Platform;
        public readonly bool SupportsSharing;
        /// <summary>
        /// AuthFeatureTypes values are combined with bitwise OR, so this one field can list several
        /// login providers at once.
        /// </summary>
        public readonly AuthFeatureTypes SupportsLogin;
        public readonly AuthFeatureTypes SupportsLogout;
        public readonly bool SupportsFriends;
        public readonly bool SupportsUserName;
        public readonly bool SupportsAvatar;
        public readonly bool SupportsBingoGuestTips;
        public readonly bool SupportsJoinElite;
        public readonly bool SupportsLoginSuggestion;
        public readonly bool SupportsNativeInvites;
        public readonly bool SupportsConnectGift;

        public AuthenticatedSession(Platform platform, bool supportsSharing, AuthFeatureTypes supportsLogin, AuthFeatureTypes supportsLogout, bool supportsFriends, bool supportsUserName, bool supportsAvatar, bool supportsBingoGuestTips, bool supportsJoinElite, bool supportsLoginSuggestion, bool supportsNativeInvites, bool supportsConnectGift)
        {
            Platform = platform;
            SupportsSharing = supportsSharing;
            SupportsLogin = supportsLogin;
            SupportsLogout = supportsLogout;
            SupportsFriends = supportsFriends;
            SupportsUserName = supportsUserName;
            SupportsAvatar = supportsAvatar;
            SupportsBingoGuestTips = supportsBingoGuestTips;
            SupportsJoinElite = supportsJoinElite;
            SupportsLoginSuggestion = supportsLoginSuggestion;
            SupportsNativeInvites = supportsNativeInvites;
            SupportsConnectGift = supportsConnectGift;
        }

        /// <summary>
        /// Exposes the numeric value of the Platform enum, for callers that need an int rather than
        /// the enum.
        /// </summary>
        public int PlatformId => ((int) Platform);
    }
}
