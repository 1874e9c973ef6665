/*
 * Converts the server's team (clan) responses into the client's models. This covers team details,
 * members, chat messages, invitations, notifications, join costs and team game cycles. Three
 * injected collaborators are shared across the conversions: the friends converter builds user and
 * relation models, the game session supplies the current user id, and the reward converter turns
 * milestone rewards into models. Private static helpers map server strings onto enums. The team
 * type mapping throws on unknown values, while the role, channel, message-type and event mappings
 * fall back to a default. For a game cycle the milestone models are built first, because both the
 * progress-bar position and the last reached milestone for the player and each teammate are
 * computed from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends;
using BB.Features.Common.Extension;
using BB.Features.Rewards.Converters;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Dtos;
using BB.Features.User.Avatar.Models;
using BB.Utils;

namespace BB.Features.Teams.Common.Communication
{
    public class TeamsDataConverter : ITeamsDataConverter
    {
        /// <summary>
        /// Server role string for administrators. Member conversions compare against it directly,
        /// and GetRole uses it as a case label, so both paths agree on what "admin" means.
        /// </summary>
        private const string RoleAdmin = "ADMIN";

        private readonly ISocialNetworkFriendsDataConverter _friendsDataConverter;
        private readonly GameSession _gameSession;
        private readonly IRewardConverter _rewardConverter;

        public TeamsDataConverter(ISocialNetworkFriendsDataConverter friendsDataConverter, GameSession gameSession, IRewardConverter rewardConverter)
        {
            _friendsDataConverter = friendsDataConverter;
            _gameSession = gameSession;
            _rewardConverter = rewardConverter;
        }

        /// <summary>
        /// An empty or null clanId returns a fresh TeamModel with none of the response fields
        /// copied, so callers get an empty model instead of null when the player has no team.
        /// </summary>
        public TeamModel ToTeamModel(TeamDto response, IReadOnlyList<string> allowedLogoIds)
        {
            var model = new TeamModel();
            if (!string.IsNullOrEmpty(response.clanId))
            {
                model.Id = response.clanId;
                // The logo is replaced with "default" when the server's avatar id is not in the
                // allowed list.
                model.LogoId = GetLogoIdOrDefault(response.avatarId, allowedLogoIds);
                model.Name = response.name;
                model.Description = response.description;
                // GetTeamType throws for any type other than "PUBLIC" or "PRIVATE", so one
                // unexpected team type fails the whole conversion.
                model.Type = GetTeamType(response.type);
                model.Role = GetRole(response.role);
                model.Restrictions.MinLevelToJoin = response.joinRestrictions.minLevelToJoin;
                model.MembersCapacity = response.memberCapacity;
                model.MembersCount = response.memberCount;
                // The creation timestamp arrives as milliseconds and is turned into a time value
                // by the GetTimeFromMilliseconds extension.
                model.Created = response.createdTsMillis.GetTimeFromMilliseconds();
            }

            return model;
        }

        public SaveTeamModel ToCreateTeamModel(SaveTeamResponse response)
        {
            // A null response yields a model with an empty team id instead of throwing.
            return new SaveTeamModel(response != null ? response.clanId : string.Empty);
        }

        public TeamChatMessageModel[] ToChatMessageModels(TeamChatIncomingMessageDto dto)
        {
            // Each message takes its category and wall (stored as TeamId) from the enclosing dto,
            // not from the message itself.
            return dto.messages.Select(x => ToChatMessageModel(dto, x)).ToArray();
        }

        public TeamInviteFriendsModel ToInviteFriendsModel(TeamInviteFriendsResponse dto)
        {
            // Every friend is built with invitation status None, while the per-friend joinable
            // flag is passed through.
            return new TeamInviteFriendsModel(dto.friends.Select(x => _friendsDataConverter.CreateUserModel(x.userId, x.profile, x.relations, FriendsCenterInvitationStatus.None, x.joinable)).ToArray(),
                dto.clanMatesUserIds,
                dto.friendsTotalCount,
                dto.availableClanSpotsCount);
        }

        public FindTeamResult ToFindTeamResult(FindTeamResponse response, IReadOnlyList<string> allowedLogoIds)
        {
            // nextOffset is passed through unchanged so the caller can request the next page of
            // search results.
            return new FindTeamResult(response.clans.Select(x => ToTeamModel(x, allowedLogoIds)).ToArray(), response.nextOffset);
        }

        /// <summary>
        /// Builds a member of a viewed team. The progress arguments 0, 0 and -1 mean no points, an
        /// empty bar and no reached milestone, matching the -1 that GetLastReachedMilestone
        /// returns. Relations are null and the invitation status is None.
        /// </summary>
        public TeamMemberModel ToMemberModel(TeamMemberResponse dto, bool isInCurrentTeam)
        {
            var userId = dto.userId;
            var avatarInfo = UserAvatarConverter.ToModel(dto.userInfo.avatar);
            var name = dto.userInfo.name;
            var online = dto.userInfo.online;
            var level = dto.userInfo.level;
            var frameId = dto.userInfo.frameId;
            var isAdmin = dto.userRole == RoleAdmin;
            var joined = dto.joinedClanTsMillis;
            var isMember = true;
            var country = dto.userInfo.flag;
            return new TeamMemberModel(userId, avatarInfo, name, online, level, frameId, isAdmin, joined, country, isMember,
                null, FriendsCenterInvitationStatus.None, 0, 0, -1, isInCurrentTeam);
        }

        /// <summary>
        /// A user who is not in a clan (null clanMemberInfo) becomes a non-member model that
        /// carries only the target profile's name, with zeroed or null values for everything else.
        /// </summary>
        public TeamMemberModel ToMemberModel(TeamUserResponse dto, bool isInCurrentTeam)
        {
            if (dto.clanMemberInfo == null)
            {
                return new TeamMemberModel(null, null, dto.targetUserProfile.name, false, 0, 0, false, 0, null, false,
                    null, FriendsCenterInvitationStatus.None, 0, 0, -1, isInCurrentTeam);
            }

            var userId = dto.clanMemberInfo.userId;
            var avatarInfo = UserAvatarConverter.ToModel(dto.clanMemberInfo.userInfo.avatar);
            var name = dto.clanMemberInfo.userInfo.name;
            var online = dto.clanMemberInfo.userInfo.online;
            var level = dto.clanMemberInfo.userInfo.level;
            var frameId = dto.clanMemberInfo.userInfo.frameId;
            var isAdmin = dto.clanMemberInfo.userRole == RoleAdmin;
            var joined = dto.clanMemberInfo.joinedClanTsMillis;
            var isMember = true;
            var country = dto.clanMemberInfo.userInfo.flag;
            // Relations and invitation status are delegated to the friends converter, so this
            // overload is the only member conversion here that fills them.
            var relations = _friendsDataConverter.ToRelationsModel(dto.clanMemberInfo.relations);
            var invitationStatus = _friendsDataConverter.ToInvitationStatus(dto.clanMemberInfo.invitationType);

            return new TeamMemberModel(userId, avatarInfo, name, online, level, frameId, isAdmin, joined, country, isMember,
                relations, invitationStatus, 0, 0, -1, false);
        }

        /// <summary>
        /// Derives the bar position and the last reached milestone from the teammate's progress
        /// points against the already-built milestone models, then delegates to the
        /// explicit-progress overload.
        /// </summary>
        public TeamMemberModel ToMemberModel(TeamMemberResponse member, TeamMateProgressDto progress, TeamGameCycleMilestoneModel[] milestones)
        {
            return ToMemberModel(member, progress.userCurrentProgressPoints, CalculateVisualProgress(progress.userCurrentProgressPoints, milestones),
                GetLastReachedMilestone(progress.userCurrentProgressPoints, milestones));
        }

        /// <summary>
        /// Used for the game cycle. The progress values are supplied by the caller, relations stay
        /// null, the invitation status is None and isInCurrentTeam is false.
        /// </summary>
        public TeamMemberModel ToMemberModel(TeamMemberResponse member, int progress, float visualProgress, int reachedMilestoneIndex)
        {
            var userId = member.userId;
            var avatarInfo = UserAvatarConverter.ToModel(member.userInfo.avatar);
            var name = member.userInfo.name;
            var online = member.userInfo.online;
            var level = member.userInfo.level;
            var frameId = member.userInfo.frameId;
            var isAdmin = member.userRole == RoleAdmin;
            var joined = member.joinedClanTsMillis;
            var isMember = true;
            var country = member.userInfo.flag;
            return new TeamMemberModel(userId, avatarInfo, name, online, level, frameId, isAdmin, joined, country, isMember,
                null, FriendsCenterInvitationStatus.None, progress, visualProgress, reachedMilestoneIndex, false);
        }

        /// <summary>
        /// When myClan is null, TeamId and IsAdmin keep their defaults. The requested clan ids are
        /// copied into a list in both cases.
        /// </summary>
        public MyTeamInfo ToTeamModel(GetTeamIdResponse clanResponseResult)
        {
            var teamInfo = new MyTeamInfo();

            if (clanResponseResult.myClan != null)
            {
                teamInfo.TeamId = clanResponseResult.myClan.clanId;
                teamInfo.IsAdmin = clanResponseResult.myClan.role == RoleAdmin;
            }

            teamInfo.RequestedTeamsIds = clanResponseResult.requestedClanIds.ToList();

            return teamInfo;
        }

        public TeamChatMessagesHistoryModel ToChatMessagesHistoryModel(TeamChatMessagesResponse dto)
        {
            // The category and wall come from the response level. Unread stats go through the
            // private ToChatMessagesHistoryModel overload, which builds per-channel unread counts.
            var messages = dto.messages.Select(x => ToChatMessageModel(x, dto.category, dto.wall)).ToArray();
            var unreadRes = dto.unreadStats.Select(ToChatMessagesHistoryModel).ToArray();

            return new TeamChatMessagesHistoryModel
            {
                Messages = messages,
                UnreadStats = unreadRes
            };
        }

        public ViewTeamModel ToViewTeamModel(ViewTeamResponse response, IReadOnlyList<string> allowedLogoIds)
        {
            var viewClanModel = new ViewTeamModel();
            viewClanModel.ViewedTeam = ToTeamModel(response.viewedClan, allowedLogoIds);
            // True when the viewed clan's id equals the player's own clan id. With no own clan the
            // right side is null, so a non-empty viewed id compares unequal.
            var isCurrentTeam = response.viewedClan.clanId == response.myClan?.clanId;
            viewClanModel.Members = response.viewedClan.members.Select(m => ToMemberModel(m, isCurrentTeam)).ToArray();
            viewClanModel.MyTeam = new MyTeamInfo();

            if (response.myClan != null)
            {
                // Goes through GetRole instead of a direct string check. This gives the same
                // result, because GetRole maps the admin string to TeamRole.Admin.
                viewClanModel.MyTeam.IsAdmin = GetRole(response.myClan.role) == TeamRole.Admin;
                viewClanModel.MyTeam.TeamId = response.myClan.clanId;
            }

            return viewClanModel;
        }

        public TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatLeaveMemberMessageDto dto)
        {
            // The display name falls back to the removed user's id when the message has no
            // profile.
            return new TeamChatSystemMessageMemberActionModel(dto.userProfile?.name ?? dto.removedUserId,
                dto.messageId, dto.removedUserId, TeamsSystemMessageMemberActionType.LeaveMember);
        }

        public TeamPendingRequestModel[] ToPendingRequestsModel(TeamPendingRequestsResponse dto)
        {
            // The output array is preallocated to the request count, keeping the same order as the
            // server list.
            var pendingRequests = new TeamPendingRequestModel[dto.pendingRequests.Length];
            for (int i = 0; i < dto.pendingRequests.Length; i++)
            {
                pendingRequests[i] = ToPendingRequestModel(dto.pendingRequests[i]);
            }

            return pendingRequests;
        }

        public TeamCostModel ToCostModel(TeamCostResponse dto)
        {
            // With a current cost, the model gets (cost, originalCost). Without one, the original
            // cost becomes the current cost and the second value is null. Example: cost 80 and
            // original 100 gives (80, 100), while cost null and original 100 gives (100, null).
            if (dto.cost.HasValue)
            {
                return new TeamCostModel(dto.cost.Value, dto.originalCost);
            }

            return new TeamCostModel(dto.originalCost, null);
        }

        public TeamGameCycleModel ToGameCycleModel(TeamGameCycleResponse dto, IReadOnlyList<string> allowedLogoIds)
        {
            var team = dto.viewClanInfo;
            var cycleInfo = dto.gameCycleInfo;
            // Finds the player's own member entry by matching the session's user id against the
            // team members.
            var member = team.members.FirstOrDefault(x => x.userId == _gameSession.UserProfile.UserId);
            var teamModel = ToTeamModel(team, allowedLogoIds);
            // The third argument is the highest milestone target, or 0 when the cycle has no
            // milestones, since Max on an empty sequence would throw.
            var info = new TeamGameCycleInfo(cycleInfo.sharedGoalTargetTrophies, cycleInfo.sharedGoalCurrentProgressTrophies,
                cycleInfo.milestones.Any() ? cycleInfo.milestones.Max(x => x.targetTrophies) : 0, cycleInfo.cycleEndsInMillis, cycleInfo.cycleId);
            // The milestones must be built after info, because their statuses depend on
            // info.IsSharedGoalReached. They are judged against the player's own trophy progress.
            var milestones = cycleInfo.milestones.SelectArray(m => ToMilestoneModel(m,
                cycleInfo.userCurrentProgressTrophies, info.IsSharedGoalReached));
            // The player's bar and last reached milestone use the same milestone array that the
            // teammates use below.
            var userModel = ToMemberModel(member, cycleInfo.userCurrentProgressTrophies, CalculateVisualProgress(cycleInfo.userCurrentProgressTrophies, milestones),
                GetLastReachedMilestone(cycleInfo.userCurrentProgressTrophies, milestones));

            // This is an inner join on userId. Members without a progress entry and progress
            // entries without a member are dropped. The results follow the order of team.members,
            // and a member matched by several progress entries yields several models.
            var memberModels = team.members.Join(dto.gameCycleInfo.clanMateProgresses, x => x.userId, x => x.userId, (x, y) => ToMemberModel(x, y, milestones)).ToArray();
            // Uncollected rewards from earlier cycles are always marked ReadyToCollect, whatever
            // the player's current progress.
            var previousCycleMilestones = cycleInfo.notCollectedRewardsFromPreviousCycles.SelectArray(ToPreviousCycleMilestoneModel);
            // With no gift data, the request countdown is zero and the required help amount is 0.
            var giftInfo = new TeamGiftRequestInfoModel(TimeSpan.FromMilliseconds(dto.clanGifts?.giftRequestCountdownInMillis ?? 0),
                dto.clanGifts?.requiredAmountOfHelp ?? 0);

            return new TeamGameCycleModel(userModel, memberModels, teamModel, info, milestones, previousCycleMilestones,
                giftInfo);
        }

        public TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatJoinMemberMessageDto dto)
        {
            return new TeamChatSystemMessageMemberActionModel(dto.userProfile?.name ?? dto.addedUserId,
                dto.messageId, dto.addedUserId, TeamsSystemMessageMemberActionType.JoinMember);
        }

        public TeamChatSystemMessageMemberActionModel ToTeamChatSystemMessageModel(TeamChatMessageModel model)
        {
            // For these system message types, GetMessageText has stored the affected user's id in
            // Message. That id is used both as the target and as the name fallback.
            switch (model.MessageType)
            {
                case TeamChatMessageType.UserStatusChanged:
                    return new TeamChatSystemMessageMemberActionModel(model.UserInfo?.Name ?? model.Message, model.MessageId,
                        model.Message, TeamsSystemMessageMemberActionType.BecomeTeamLeader);
                case TeamChatMessageType.MemberAdded:
                    return new TeamChatSystemMessageMemberActionModel(model.UserInfo?.Name ?? model.Message, model.MessageId,
                        model.Message, TeamsSystemMessageMemberActionType.JoinMember);
                case TeamChatMessageType.MemberRemoved:
                    return new TeamChatSystemMessageMemberActionModel(model.UserInfo?.Name ?? model.Message, model.MessageId,
                        model.Message, TeamsSystemMessageMemberActionType.LeaveMember);
                default:
                    // Any other message type, including Text and Unknown, is rejected, so callers
                    // must pass only member-action messages.
                    throw new ArgumentException($"Not supported message type {model.MessageType}");
            }
        }

        public TeamInvitationModel[] ToTeamInvitationModels(TeamInvitationsResponse dto,
            IReadOnlyList<string> allowedLogoIds)
        {
            return dto.invitations.SelectArray(x => ToTeamInvitationModel(x, allowedLogoIds));
        }

        public TeamEventModel ToEventModel(TeamsEventDto dto, IReadOnlyList<string> allowedLogoIds)
        {
            // The user's clan status string is mapped to Kicked, Approved or Unsupported, and the
            // logo is checked against the allowed list.
            return new TeamEventModel(dto.uniqueId, dto.clanName,
                ToPrivateTeamEventType(dto.userClanStatus), GetLogoIdOrDefault(dto.avatarId, allowedLogoIds));
        }

        public Dictionary<TeamBadgeIndicationType, bool> ToIndicationsDictionary(TeamBadgeIndicationsResponse dto)
        {
            // Maps the four server badge flags onto indication types, one entry per type.
            return new Dictionary<TeamBadgeIndicationType, bool>
            {
                { TeamBadgeIndicationType.ActiveInvitations, dto.invitedToClan },
                { TeamBadgeIndicationType.ActiveRequests, dto.hasClanInvitationsToApprove },
                { TeamBadgeIndicationType.CurrentCycleRewards, dto.rewardedInCurrentCycle },
                { TeamBadgeIndicationType.PrevCycleRewards, dto.rewardedInPreviousCycle },
            };
        }

        /// <summary>
        /// This is the reverse of GetChanelType. Common and System get their exact strings, and any
        /// other type, including Unknown, becomes "first", which reads back as Communication.
        /// </summary>
        public string GetChannelString(TeamChatChannelType type)
        {
            switch (type)
            {
                case TeamChatChannelType.System:
                    return "system";
                case TeamChatChannelType.Common:
                    return "COMMON";
                default:
                    return "first";
            }
        }

        public TeamsSharedGoalNotificationModel ToSharedGoalNotificationModel(TeamsSharedGoalNotificationDto dto)
        {
            // The notification only records whether the player reached at least one milestone. A
            // null or empty id list means false.
            return new TeamsSharedGoalNotificationModel(!dto.userReachedMilestoneIds.IsNullOrEmpty());
        }

        public TeamsNextMilestoneNotificationModel ToNextMilestoneNotificationModel(TeamsNextMilestoneNotificationDto dto)
        {
            // Carries the achiever's user id, taken from the nested achiever object.
            return new TeamsNextMilestoneNotificationModel(dto.sharedGoalReached, dto.milestoneId, dto.milestoneAchiever.userId);
        }

        public TeamGameCycleMilestoneModel ToReadyToCollectMilestoneModel(TeamMilestoneDto dto)
        {
            // Forces ReadyToCollect without looking at progress or the collected flag.
            return ToMilestoneModel(dto, TeamGameCycleMilestoneStatus.ReadyToCollect);
        }

        /// <summary>
        /// Despite its name, this builds one channel's unread-count stats rather than message
        /// history.
        /// </summary>
        private TeamChatStatsMessageModel ToChatMessagesHistoryModel(TeamChatStatsMessagesDto dto)
        {
            return new TeamChatStatsMessageModel
            {
                Channel = GetChanelType(dto.channel),
                UnreadCount = dto.unreadCount,
                OwnMessagesExcluded = dto.ownMessagesExcluded
            };
        }

        private TeamChatMessageModel ToChatMessageModel(TeamChatMessageResponseDto dto, string category, string wall)
        {
            var type = GetMessageType(dto.messageType);
            // A message without a profile gets the stub avatar, and its name falls back to the
            // poster id.
            var avatar = dto.userProfile != null
                ? UserAvatarConverter.ToModel(dto.userProfile.avatarId, dto.userProfile.avatarType)
                : UserAvatarModel.Stub;
            return new TeamChatMessageModel
            {
                Category = category,
                TeamId = wall,
                Channel = GetChanelType(dto.channel),
                MessageId = dto.messageId,
                MessageType = type,
                PostedBy = dto.postedBy,
                PostedAtTsMs = dto.postedAtTsMs,
                Message = GetMessageText(type, dto.payload),
                UserInfo = new TeamChatUserInfoModel
                {
                    AvatarModel = avatar,
                    Name = dto.userProfile?.name ?? dto.postedBy,
                }
            };
        }

        /// <summary>
        /// Mirrors the response-based overload above, but reads message fields from the inner
        /// message and category and wall from the envelope. The two mappings must be kept in step.
        /// </summary>
        private TeamChatMessageModel ToChatMessageModel(TeamChatIncomingMessageDto dto, TeamChatMessageDto message)
        {
            var type = GetMessageType(message.messageType);
            var avatar = message.userProfile != null ? UserAvatarConverter.ToModel(message.userProfile.avatarId, message.userProfile.avatarType) : UserAvatarModel.Stub;

            return new TeamChatMessageModel
            {
                Category = dto.category,
                TeamId = dto.wall,
                Channel = GetChanelType(message.channel),
                MessageId = message.messageId,
                MessageType = type,
                PostedBy = message.postedBy,
                PostedAtTsMs = message.postedAtTsMs,
                Message = GetMessageText(type, message.payload),
                UserInfo = new TeamChatUserInfoModel
                {
                    AvatarModel = avatar,
                    Name = message.userProfile?.name ?? message.postedBy,
                }
            };
        }

        private static TeamInvitationModel ToTeamInvitationModel(TeamsInvitationDto dto, IReadOnlyList<string> allowedLogoIds)
        {
            var invitationInfo = dto.userInvitationInfo;
            var teamType = GetTeamType(invitationInfo.clanInfo.clanType);
            // Requested is shown only for a public team the player has already asked to join.
            // Every other case, including any private team, gets None.
            var role = teamType == TeamType.Public && dto.isClanRequested
                ? TeamRole.Requested
                : TeamRole.None;

            var team = new TeamModel
            {
                Id = invitationInfo.clanInfo.clanId,
                LogoId = GetLogoIdOrDefault(invitationInfo.clanInfo.avatarId, allowedLogoIds),
                MembersCapacity = invitationInfo.clanInfo.clanCapacity,
                MembersCount = invitationInfo.clanInfo.membersCount,
                Name = invitationInfo.clanInfo.clanName,
                Type = teamType,
                Role = role,
            };

            // Set after the initializer because it writes into the model's nested Restrictions
            // object rather than assigning a property of the model itself.
            team.Restrictions.MinLevelToJoin = invitationInfo.clanInfo.joinRestrictions.minLevelToJoin;

            return new TeamInvitationModel(invitationInfo.invitationId, invitationInfo.invitorUserInfo.userInfo.name,
                invitationInfo.createdTsMillis, dto.isClanRequested, team);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Unlike the other mappers, an unknown value throws
        /// instead of falling back.
        /// </summary>
        private static TeamType GetTeamType(string type)
        {
            switch (type)
            {
                case "PUBLIC":
                    return TeamType.Public;
                case "PRIVATE":
                    return TeamType.Private;
                default:
                    throw new InvalidOperationException($"Cannot convert team type: {type}");
            }
        }

        /// <summary>
        /// Null or unrecognised roles become None rather than throwing.
        /// </summary>
        private static TeamRole GetRole(string role)
        {
            switch (role)
            {
                case RoleAdmin:
                    return TeamRole.Admin;
                case "MEMBER":
                    return TeamRole.Member;
                case "REQUESTED":
                    return TeamRole.Requested;
                default:
                    return TeamRole.None;
            }
        }

        private static string GetLogoIdOrDefault(string logoId, IReadOnlyList<string> allowedLogoIds)
        {
            // Any id not found in the allowed list, including null, becomes "default", so the
            // model only carries known logos.
            return allowedLogoIds.Contains(logoId) ? logoId : "default";
        }

        private static TeamPendingRequestModel ToPendingRequestModel(TeamPendingRequestDto dto)
        {
            // A missing avatar gives the stub model.
            var avatar = dto.userInfo.avatar?.ToModel() ?? UserAvatarModel.Stub;
            return new TeamPendingRequestModel(dto.userId, dto.userInfo.name, avatar, dto.userInfo.frameId, dto.clanRequestType, dto.invitationId);
        }

        /// <summary>
        /// The channel strings are case-sensitive and differ in casing ("COMMON" against "system").
        /// Anything unrecognised becomes Unknown.
        /// </summary>
        private static TeamChatChannelType GetChanelType(string channel)
        {
            switch (channel)
            {
                case "COMMON":
                    return TeamChatChannelType.Common;
                case "system":
                    return TeamChatChannelType.System;
                case "first":
                    return TeamChatChannelType.Communication;
                default:
                    return TeamChatChannelType.Unknown;
            }
        }

        /// <summary>
        /// Two server strings both mean a plain text message. Unrecognised types become Unknown,
        /// which later yields empty message text.
        /// </summary>
        private static TeamChatMessageType GetMessageType(string type)
        {
            switch (type)
            {
                case "wall.notifications.members.removed":
                    return TeamChatMessageType.MemberRemoved;
                case "wall.notifications.members.added":
                    return TeamChatMessageType.MemberAdded;
                case "InfraClanUserStatusChanged":
                    return TeamChatMessageType.UserStatusChanged;
                case "wall.messages":
                case "textMessage":
                    return TeamChatMessageType.Text;
                default:
                    return TeamChatMessageType.Unknown;
            }
        }

        /// <summary>
        /// Text messages carry their payload key. Member events carry the affected user id. Every
        /// other type returns an empty string without reading the payload.
        /// </summary>
        private static string GetMessageText(TeamChatMessageType type, TeamChatPayloadDto dto)
        {
            switch (type)
            {
                case TeamChatMessageType.Text:
                    return dto.key;
                case TeamChatMessageType.MemberAdded:
                case TeamChatMessageType.MemberRemoved:
                case TeamChatMessageType.UserStatusChanged:
                    return dto.userId;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only the exact strings KICKED and APPROVED are recognised. Everything else is
        /// Unsupported.
        /// </summary>
        private static PrivateTeamEventType ToPrivateTeamEventType(string eventType)
        {
            switch (eventType)
            {
                case "KICKED":
                    return PrivateTeamEventType.Kicked;
                case "APPROVED":
                    return PrivateTeamEventType.Approved;
                default:
                    return PrivateTeamEventType.Unsupported;
            }
        }

        /// <summary>
        /// Same mapping as the public TeamDto overload, except that the role comes from myRole. An
        /// empty clanId again yields an empty model.
        /// </summary>
        private static TeamModel ToTeamModel(ViewedTeamDto dto, IReadOnlyList<string> allowedLogoIds)
        {
            var model = new TeamModel();
            if (!string.IsNullOrEmpty(dto.clanId))
            {
                model.Id = dto.clanId;
                model.LogoId = GetLogoIdOrDefault(dto.avatarId, allowedLogoIds);
                model.Name = dto.name;
                model.Description = dto.description;
                model.Type = GetTeamType(dto.type);
                model.Role = GetRole(dto.myRole);
                model.Restrictions.MinLevelToJoin = dto.joinRestrictions.minLevelToJoin;
                model.MembersCapacity = dto.memberCapacity;
                model.MembersCount = dto.memberCount;
                model.Created = dto.createdTsMillis.GetTimeFromMilliseconds();
            }

            return model;
        }

        /// <summary>
        /// Collected takes precedence over progress. A reached milestone counts as Achieved
        /// only while the shared goal is not reached; once it is, a reached milestone is reported
        /// as ReadyToCollect.
        /// </summary>
        private TeamGameCycleMilestoneModel ToMilestoneModel(TeamMilestoneDto dto, int progress, bool isSharedGoalReached)
        {
            TeamGameCycleMilestoneStatus status;

            // Example: with targets 10 and 20, progress 15 and neither collected, the first
            // milestone is Achieved (or ReadyToCollect once the shared goal is reached) and the
            // second is Locked.
            if (dto.collected)
            {
                status = TeamGameCycleMilestoneStatus.Collected;
            }
            else if (progress >= dto.targetTrophies)
            {
                status = isSharedGoalReached ? TeamGameCycleMilestoneStatus.ReadyToCollect : TeamGameCycleMilestoneStatus.Achieved;
            }
            else
            {
                status = TeamGameCycleMilestoneStatus.Locked;
            }

            return ToMilestoneModel(dto, status);
        }

        private TeamGameCycleMilestoneModel ToMilestoneModel(TeamMilestoneDto dto, TeamGameCycleMilestoneStatus status)
        {
            // Rewards go through the reward converter one by one. A missing bonus id becomes 0.
            return new TeamGameCycleMilestoneModel(dto.index, dto.targetTrophies,
                status, dto.userRewards.SelectArray(_rewardConverter.Convert), dto.bonusIdToCollect ?? 0);
        }

        private TeamGameCycleMilestoneModel ToPreviousCycleMilestoneModel(TeamMilestoneDto dto)
        {
            // Equivalent to calling ToMilestoneModel with a ReadyToCollect status.
            return new TeamGameCycleMilestoneModel(dto.index, dto.targetTrophies,
                TeamGameCycleMilestoneStatus.ReadyToCollect, dto.userRewards.SelectArray(_rewardConverter.Convert), dto.bonusIdToCollect ?? 0);
        }

        /// <summary>
        /// Returns a bar position from 0 to the last target, with each milestone taking an equal
        /// share whatever the gaps between targets. This assumes the targets are in ascending
        /// order. Example with targets 10, 30 and 100: progress 5 gives 16.67, progress 20 gives
        /// 33.33 + 0.5 × 33.33 = 50, and progress 100 gives 100.
        /// </summary>
        private static float CalculateVisualProgress(int progress, TeamGameCycleMilestoneModel[] milestones)
        {
            if (milestones.Length == 0)
            {
                return 0;
            }

            // The last milestone's target is treated as the full length of the bar.
            var totalTarget = milestones[milestones.Length - 1].Target;
            // Finds the index of the first milestone not yet reached, that is, the first whose
            // target exceeds the progress.
            var currentMilestone = milestones.IndexOf(x => x.Target > progress);
            // Past the last target the bar is shown full, so the
            // total target is returned as is.
            if (currentMilestone == -1)
            {
                return totalTarget;
            }

            // Before the first milestone, the segment starts from zero progress.
            var startMilestoneTarget = 0f;
            if (currentMilestone > 0)
            {
                startMilestoneTarget = milestones[currentMilestone - 1].Target;
            }

            // The float cast prevents integer division. For example, index 1 of 3 milestones with
            // a total of 100 gives 33.33.
            var currentMilestoneStart = (float)currentMilestone / milestones.Length * totalTarget;
            // The fraction of the current segment already covered, scaled to one milestone's equal
            // share of the bar.
            var indexProgress = (progress - startMilestoneTarget) /
                                (milestones[currentMilestone].Target - startMilestoneTarget) * totalTarget / milestones.Length;
            return currentMilestoneStart + indexProgress;
        }

        private static int GetLastReachedMilestone(int progress, TeamGameCycleMilestoneModel[] milestones)
        {
            // With ascending targets this is the highest milestone reached. The result is the
            // milestone's own Index, not its array position, and -1 when no milestone is reached.
            // Example: with targets 10, 30 and 100 and progress 35, the milestone with target 30
            // is returned.
            var reachedMilestone = milestones.LastOrDefault(x => x.Target <= progress);
            return reachedMilestone?.Index ?? -1;
        }
    }
}
