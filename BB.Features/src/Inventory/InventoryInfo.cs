/*
 * Per-inventory state shared through the inventory scope: the viewed user, the mode, config from
 * the bundle, the edit-profile request and settable social data.
 */
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Inventory {
    public class InventoryInfo {
        public readonly string UserId;

        public readonly InventoryMode Mode;

        public readonly InventoryResourceConfig Config;

        public bool EditProfileRequested;

        public FriendsCenterInvitationStatus InvitationStatus { get; set; }

        public FriendsCenterRelationsModel Relations { get; set; }

        /// <summary>
        /// Social network support is inferred only from Relations having been set.
        /// </summary>
        public bool IsBingoSocialNetworkSupported => Relations != null;

        /// <summary>
        /// False whenever Relations is null; otherwise it defers to Relations.IsFriend.
        /// </summary>
        public bool IsFriend {
            get {
                if (IsBingoSocialNetworkSupported) {
                    return Relations.IsFriend;
                }

                return false;
            }
        }

        public InventoryInfo(string userId, InventoryMode mode, InventoryResourceConfig config, bool editProfileRequested) {
            UserId = userId;
            Mode = mode;
            Config = config;
            EditProfileRequested = editProfileRequested;
        }
    }
}
