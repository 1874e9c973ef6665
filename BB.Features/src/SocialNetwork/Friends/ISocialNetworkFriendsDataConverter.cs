/*
 * Converts friends-centre response and DTO types into the models the friends features use, with
 * one method for each target type. Two create methods build models from separate parts rather than
 * from a single response.
 */
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.Communication.Friends.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.SocialNetwork.Friends
{
    public interface ISocialNetworkFriendsDataConverter
    {
        /// <summary>
        /// Takes the user id alongside the response.
        /// </summary>
        FriendsCenterUserModel ToUserModel(FriendsCenterUserResponse response, string userId);
        FriendsCenterFriendsModel ToFriendsModel(FriendsCenterFriendsResponse response);
        FriendsCenterInvitationModel ToInvitationModel(FriendsCenterInvitationDto response);
        /// <summary>
        /// With the next method, converts between the invitation status enum and its string form,
        /// in both directions.
        /// </summary>
        FriendsCenterInvitationStatus ToInvitationStatus(string invitation);
        string ToInvitationStatusString(FriendsCenterInvitationStatus invitation);
        FriendsCenterRelationsModel ToRelationsModel(FriendsCenterRelationDto[] relations);
        FriendViewModel[] ToFriendViewModels(GiftCenterFriendDto[] friendsDtos);
        FriendsCenterSyncInfoModel ToSyncInfoModel(FriendsCenterSyncInfoResponse response);
        FriendCenterSyncCountModel ToSyncCountModel(FriendsCenterSyncFriendsResponse response);
        FriendsToSyncModel ToFriendToSyncModel(FriendsCenterFriendsToSyncResponse response);
        /// <summary>
        /// Builds a user model from a profile, relations and an invitation status passed
        /// separately; joinable is optional and defaults to null.
        /// </summary>
        FriendsCenterUserModel CreateUserModel(string userId, FriendsCenterUserProfileDto profile, FriendsCenterRelationDto[] relations, FriendsCenterInvitationStatus invitation, FriendsCenterJoinableDto joinable = null);
        FriendsCenterMapJoinFriendModel CreateMapJoinModel(FriendsCenterMapJoinDataResponse response);
    }
}
