// ReSharper disable once CheckNamespace

namespace BB.Features.SocialNetwork.Friends
{
    using System;
    using System.Linq;
    using BB.Features.Communication.Friends.Dto;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.SocialNetwork.Friends.Communication.Models;
    using BB.Features.Bsn;
    using BB.Features.Bsn.SyncFbFriends.Models;
    using BB.Features.GiftCenter.Models;
    using BB.Features.SocialNetwork.Friends.Models;
    using BB.Features.User.Avatar;
    using BB.Features.User.Models;
    using BB.Utils;
    using BB.Features.City;
    using BB.Features.City.Models;
    using BB.SocialNetwork;

    /// <summary>
    /// Maps friends-center server DTOs to client models. Relation, invitation and city-join strings
    /// go through fixed tables, and the city-join status is then refined with static city data and
    /// the cities repository.
    /// </summary>
    public class SocialNetworkFriendsDataConverter : ISocialNetworkFriendsDataConverter
    {
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ICitiesRepository _citiesRepository;

        public SocialNetworkFriendsDataConverter(
            IStaticDataRepository staticDataRepository,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ICitiesRepository citiesRepository)
        {
            _staticDataRepository = staticDataRepository;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _citiesRepository = citiesRepository;
        }

        /// <summary>
        /// Returns null when the response carries no profile, so callers must handle a missing
        /// user.
        /// </summary>
        public FriendsCenterUserModel ToUserModel(FriendsCenterUserResponse response, string userId)
        {
            var profileDto = response.profile;
            if (profileDto == null)
            {
                return null;
            }

            // Throws for any invitation string other than null, SENT or PENDING.
            var invitation = ToInvitationStatus(response.invitation);
            return CreateUserModel(userId, profileDto, response.relations, invitation);
        }

        public FriendsCenterInvitationModel ToInvitationModel(FriendsCenterInvitationDto response)
        {
            // Invitations carry no relation entries, so an empty array gives a model with no
            // internal or external friendship. The status is always Sent.
            var userModel = CreateUserModel(
                response.userId, 
                response.profile, 
                Array.Empty<FriendsCenterRelationDto>(),
                invitation: FriendsCenterInvitationStatus.Sent);
            return new FriendsCenterInvitationModel(userModel, response.viewed);
        }

        /// <summary>
        /// Maps the wire string to the enum, with null meaning no invitation. The string switch is
        /// case sensitive, so "sent" falls to the default and throws.
        /// </summary>
        public FriendsCenterInvitationStatus ToInvitationStatus(string invitation)
        {
            switch (invitation)
            {
                case null:
                    return FriendsCenterInvitationStatus.None;
                case "SENT":
                    return FriendsCenterInvitationStatus.Sent;
                case "PENDING":
                    return FriendsCenterInvitationStatus.Pending;
                default:
                    throw new ArgumentOutOfRangeException("Cannot convert invitation type '" + invitation + "'");
            }
        }

        /// <summary>
        /// Inverse of ToInvitationStatus, so None round-trips through null.
        /// </summary>
        public string ToInvitationStatusString(FriendsCenterInvitationStatus invitation)
        {
            switch (invitation)
            {
                case FriendsCenterInvitationStatus.None:
                    return null;
                case FriendsCenterInvitationStatus.Sent:
                    return "SENT";
                case FriendsCenterInvitationStatus.Pending:
                    return "PENDING";
                default:
                    throw new ArgumentOutOfRangeException(nameof(invitation), invitation, null);
            }
        }

        /// <summary>
        /// A null array gives the shared NoExternalRelations instance. Otherwise, EXTERNAL entries
        /// become network types and any INTERNAL entry sets the internal flag; entries of other
        /// types are ignored. For example, [INTERNAL, EXTERNAL facebook] yields IsBsnFriend true
        /// and IsFacebookFriend true.
        /// </summary>
        public FriendsCenterRelationsModel ToRelationsModel(FriendsCenterRelationDto[] relations)
        {
            if (relations == null)
            {
                return FriendsCenterRelationsModel.NoExternalRelations;
            }

            var externalRelations = relations
                .Where(x => x.type == "EXTERNAL")
                .Select(x => ToSocialNetworkType(x.socialData.domain))
                .ToList();
            var isBsnFriend = IsBsnFriend(relations);

            return new FriendsCenterRelationsModel(externalRelations, isBsnFriend);
        }

        public FriendViewModel[] ToFriendViewModels(GiftCenterFriendDto[] friendsDtos)
        {
            return friendsDtos.Select(ToFriendViewModel).ToArray();
        }

        public FriendsCenterFriendsModel ToFriendsModel(FriendsCenterFriendsResponse response)
        {
            var friendsJoinCityData = response.friends;
            // Friends get no invitation status but do carry their joinable data, so each one gets
            // a city-join model built from the server's join info.
            var friends = friendsJoinCityData.Select(x => CreateUserModel(x.userId, x.profile, x.relations, FriendsCenterInvitationStatus.None, x.joinable)).ToArray();
            var model = new FriendsCenterFriendsModel(friends, response.totalCount, response.totalOnlineCount);
            // Mitzy and the sync count are added only when present; otherwise HasMitzy and
            // HasFriendsToSync stay false.
            if (response.mitzyProfile != null)
            {
                model.WithMitzy(CreateMitzyUserModel(response.mitzyProfile));
            }
            if (response.friendsToSync != null)
            {
                model.WithFriendsToSyncCount(response.friendsToSync.totalCount);
            }

            return model;
        }

        public FriendsCenterSyncInfoModel ToSyncInfoModel(FriendsCenterSyncInfoResponse response)
        {
            // The server sends a relative number of seconds, which becomes an absolute time here:
            // 90 seconds read at 12:00:00 gives 12:01:30. Without a timer, DateTime.MinValue is
            // stored, and IsTimerActive stays false anyway because HasTimer is false.
            var expirationTime = response.hasTimer ? Time.Now.AddSeconds(response.timerSeconds) : DateTime.MinValue;
            return new FriendsCenterSyncInfoModel(response.hasConsent, response.hasTimer, expirationTime, response.friendsCount);
        }

        public FriendCenterSyncCountModel ToSyncCountModel(FriendsCenterSyncFriendsResponse response)
        {
            return new FriendCenterSyncCountModel(response.count);
        }

        public FriendsToSyncModel ToFriendToSyncModel(FriendsCenterFriendsToSyncResponse friendModel)
        {
            // Each friend's online flag, frame and level are read straight from its profile,
            // alongside the converted profile.
            return new FriendsToSyncModel(friendModel.cooldown,
                friendModel.friends.SelectArray(x => new SyncUserModel(x.userId, ToUserProfile(x.profile, x.userId),
                    x.profile.online, x.profile.frameId, x.profile.level)));
        }

        /// <summary>
        /// Shared builder for the user models produced here. Without joinable data, the city join
        /// gets id -1 and status Unknown. IsDynamicSize follows the IsNfcPlayingFriendsEnabled
        /// setting.
        /// </summary>
        public FriendsCenterUserModel CreateUserModel(string userId, FriendsCenterUserProfileDto profile, FriendsCenterRelationDto[] relations, FriendsCenterInvitationStatus invitation, FriendsCenterJoinableDto joinable = null)
        {
            var profileModel = ToUserProfile(profile, userId);
            var relationsModel = ToRelationsModel(relations);

            return new FriendsCenterUserModel(
                isOnline: profile.online, 
                level: profile.level,
                frameId: profile.frameId,
                profile: profileModel,
                invitation: invitation,
                relations: relationsModel,
                cityJoin: ToCityJoinModel(profile, joinable),
                isDynamicSize: _bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled);
        }

        public FriendsCenterMapJoinFriendModel CreateMapJoinModel(FriendsCenterMapJoinDataResponse response)
        {
            var friend = response.friend;
            // The avatar is built from its separate id and type fields, whereas ToUserProfile
            // passes the whole avatar DTO.
            return new FriendsCenterMapJoinFriendModel(friend.userId, friend.name, friend.frameId, UserAvatarConverter.ToModel(friend.avatar.id, friend.avatar.type), friend.cityId);
        }

        private static FriendCenterMiztyModel CreateMitzyUserModel(MitzyFriendProfileDto dto)
        {
            // Uses the fixed id "mitzy", the same id that CreatePendingMitzyProfile gives the
            // placeholder profile.
            return FriendCenterMiztyModel.Create(ToUserProfile(dto, "mitzy"), dto.frameId, dto.creditsCollected);
        }

        private static UserProfileModel ToUserProfile(FriendsCenterUserProfileDto dto, string userId)
        {
            return new UserProfileModel
            {
                UserId = userId,
                UserName = dto.name,
                DefaultFacebookFirstName = dto.defaultFacebookFirstName,
                Avatar = UserAvatarConverter.ToModel(dto.avatar),
                Privacy = ToPrivacy(dto.accessLevel),
            };
        }

        private static bool IsBsnFriend(FriendsCenterRelationDto[] relations)
        {
            // A single INTERNAL entry is enough.
            return relations.Any(x => x.type == "INTERNAL");
        }

        private static SocialNetworkType ToSocialNetworkType(string networkType)
        {
            // Only facebook is recognised. Any other domain, including null, throws and aborts the
            // whole relations conversion.
            switch (networkType)
            {
                case "facebook":
                    return SocialNetworkType.FaceBook;
            }
            throw new ArgumentOutOfRangeException($"{networkType} does not exist as social network type");
        }

        /// <summary>
        /// Any access level that is not a defined Privacy value falls back to Public instead of
        /// throwing.
        /// </summary>
        private static Privacy ToPrivacy(int accessLevel)
        {
            return Enum.IsDefined(typeof(Privacy), accessLevel) ? (Privacy)accessLevel : Privacy.Public;
        }

        private FriendViewModel ToFriendViewModel(GiftCenterFriendDto friendDto)
        {
            // Splits at the first space only: "Ann Lee Smith" gives first name "Ann" and last name
            // "Lee Smith", and a single word leaves the last name empty.
            var fullNameSplit = friendDto.friend.profile.name.Split(new[] { ' ' }, 2);
            var firstName = fullNameSplit[0];
            var lastName = fullNameSplit.Length > 1 ? fullNameSplit[1] : "";

            // The two zeros and the null are the same for every friend. The gifting state is cast
            // straight from the DTO integer without a range check.
            return new FriendViewModel(
                friendDto.friend.userId,
                friendDto.friend.profile.fbId,
                firstName,
                lastName,
                friendDto.friend.profile.name,
                friendDto.friend.profile.online,
                friendDto.friend.profile.lastActivity,
                friendDto.giftSender,
                0,
                0,
                null,
                UserAvatarConverter.ToModel(friendDto.friend.profile.avatar),
                (GiftingStateType)friendDto.giftingState,
                ToRelationsModel(friendDto.friend.relations));
        }

        private FriendsCenterCityJoinModel ToCityJoinModel(FriendsCenterUserProfileDto profile, FriendsCenterJoinableDto dto)
        {
            // Defaults used when no joinable data exists: city -1, not joinable, status Unknown.
            var cityId = -1;
            var isJoinable = false;
            var statusCode = CityJoinStatusCode.Unknown;
            bool isInPreviewCity = false;

            if (dto != null)
            {
                cityId = dto.cityId;
                isJoinable = dto.status;
                statusCode = ParseCityJoinStatusCode(dto.friendCityJoinStatusCode);
                isInPreviewCity = dto.previewCity;

                // OTHER_REASON is refined further. City 0 becomes Lobby, a city whose repository
                // type is not Bingo becomes Slots, and a Bingo city stays Other.
                if (statusCode == CityJoinStatusCode.Other)
                {
                    if (cityId == 0)
                    {
                        statusCode = CityJoinStatusCode.Lobby;
                    }
                    else if (IsNotBingoCity(cityId))
                    {
                        statusCode = CityJoinStatusCode.Slots;
                    }
                }
                else if (statusCode == CityJoinStatusCode.Unknown && cityId > 0)
                {
                    statusCode = CityJoinStatusCode.Allowed;
                }
            }

            // The name stays empty when static city data has no entry for the id.
            string cityName = _staticDataRepository.City.TryGetValue(cityId, out CityDto cityDto) ? cityDto.name : string.Empty;
            // The join-button flag is the inverse of the IsNfcPlayingFriendsEnabled setting, the
            // same setting that drives IsDynamicSize.
            var notInBsnWorldSlotsAbTest = !_bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled;
            return new FriendsCenterCityJoinModel(isJoinable, statusCode, cityId, cityName, notInBsnWorldSlotsAbTest, isInPreviewCity);
        }

        /// <summary>
        /// Unrecognised or null codes map to Unknown instead of throwing, unlike the relation and
        /// invitation parsers.
        /// </summary>
        private static CityJoinStatusCode ParseCityJoinStatusCode(string friendCityJoinStatusCode)
        {
            switch (friendCityJoinStatusCode)
            {
                case "ALLOWED":
                    return CityJoinStatusCode.Allowed;
                case "LOCKED_CITY":
                    return CityJoinStatusCode.LockedCity;
                case "OTHER_REASON":
                    return CityJoinStatusCode.Other;
                case "SLOTS_CITY":
                    return CityJoinStatusCode.Slots;
                default:
                    return CityJoinStatusCode.Unknown;
            }
        }

        /// <summary>
        /// Looks up the city's type in the cities repository. It is called only for OTHER_REASON
        /// with a non-zero city id.
        /// </summary>
        private bool IsNotBingoCity(int cityId)
        {
            return _citiesRepository.Get(cityId).Type != CityType.Bingo;
        }
    }
}
