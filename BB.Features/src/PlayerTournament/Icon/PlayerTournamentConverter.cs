/*
 * Turns server tournament DTOs into featured-dock icon items, PlayerTournamentModel instances and
 * reward models. Models come from two sources: the snake_case PlayerTournamentDto, which carries
 * absolute timestamps, and GetContestRunBoardDto, whose millisecond durations are anchored to
 * Time.Now at the moment of conversion. Both paths map player entries through overloaded
 * ToCurrentPlayerModel and ToPlayerModel helpers. Those helpers share CreateAvatar overloads that
 * prefer explicit avatar data and fall back to a social id. The reward helpers wrap tournament
 * context in a PlayerTournamentOptionsModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Utils;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Dtos;
using BB.Features.User.Avatar.Models;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.PlayerTournament.Icon
{
    internal class PlayerTournamentConverter : IPlayerTournamentConverter
    {
        /// <summary>
        /// Divisor in CreateDataDto that turns the Unix millisecond end time into the seconds value
        /// stored in the icon timer.
        /// </summary>
        private const int MillisecondsInSecond = 1000;

        private readonly IStyleUiConverter _styleUiConverter;
        private readonly IPlayerTournamentHelper _playerTournamentHelper;
        private readonly IRewardConverter _rewardConverter;
        private readonly IFeaturedDocksConverter _featuredDocksConverter;

        public PlayerTournamentConverter(IStyleUiConverter styleUiConverter, IPlayerTournamentHelper playerTournamentHelper,
            IRewardConverter rewardConverter, IFeaturedDocksConverter featuredDocksConverter)
        {
            _styleUiConverter = styleUiConverter;
            _playerTournamentHelper = playerTournamentHelper;
            _rewardConverter = rewardConverter;
            _featuredDocksConverter = featuredDocksConverter;
        }

        /// <summary>
        /// Builds the dock icon for a running contest, keyed by runId under the fixed type
        /// "playerTournament", with timer, theme and badge data from CreateDataDto.
        /// </summary>
        public PlayerTournamentIconItemDto ConvertToActive(ContestRunDto contestRun)
        {
            return new PlayerTournamentIconItemDto
            {
                string_id = contestRun.runId,
                type = "playerTournament",
                data = CreateDataDto(contestRun)
            };
        }

        /// <summary>
        /// Sets only type and id, leaving data unset. Equality of PlayerTournamentIconItemDto
        /// compares just these two fields, so this item equals the active icon of the same run.
        /// </summary>
        public PlayerTournamentIconItemDto ConvertToFinished(FinishPlayerTournamentDto dto)
        {
            return new PlayerTournamentIconItemDto
            {
                string_id = dto.runId,
                type = "playerTournament"
            };
        }

        public PlayerTournamentModel ToPlayerTournamentModel(PlayerTournamentDto dto)
        {
            // A null DTO maps to a null model rather than throwing.
            if (dto == null)
                return null;

            var isFirstTimeOpened = dto.indicator == TournamentIndicatorType.FirstTimeOpen;
            var endDate = dto.end_date.ToDateTime();
            // When last_time_to_reach is absent, the time becomes default(DateTime) and
            // isAvailable becomes false, so availability depends only on that field being present.
            var lastTimeToReach = dto.last_time_to_reach.HasValue
                ? dto.last_time_to_reach.Value.ToDateTime()
                : default(DateTime);
            var isAvailable = dto.last_time_to_reach.HasValue;
            // A missing current_user yields status 0 cast to PlayerStatus, and a threshold of 0
            // two lines below.
            var playerStatus = (PlayerStatus) (dto.current_user?.status ?? 0);
            // This overload returns null for a missing user, unlike the board path, which
            // substitutes CurrentPlayerModel.Stub.
            var currentPlayer = ToCurrentPlayerModel(dto.current_user);
            var currentPlayerThreshold = dto.current_user?.threshold ?? 0;
            var players = dto.participants.SelectArraySafe(ToPlayerModel);
            var prizes = dto.prize_table.SelectArraySafe(x => new PrizeModel(
                x.start_rank,
                x.end_rank,
                x.description,
                x.rewards.SelectArraySafe(_rewardConverter.Convert)));
            var styleConfigs = dto.configs.SelectArraySafe(_styleUiConverter.ConvertToConfigsModel);
            // A null tournament_items leaves the dictionary null. ToDictionary throws if two
            // entries share an item_type.
            var tournamentItems = dto.tournament_items?.ToDictionary(ti => ti.item_type, ti => ti.points);

            // The final argument is left at its default because this DTO has no viral reference
            // id.
            return new PlayerTournamentModel(
                dto.tournament_id.ToString(),
                currentPlayerThreshold,
                dto.status,
                dto.badge_id,
                dto.theme_id,
                dto.inflow_type,
                isFirstTimeOpened,
                endDate,
                lastTimeToReach,
                isAvailable,
                dto.is_maintenance,
                dto.current_tab_type,
                playerStatus,
                currentPlayer,
                players,
                prizes,
                styleConfigs,
                tournamentItems,
                default);
        }

        /// <summary>
        /// Dereferences dto without a null check, so callers must pass a non-null board.
        /// </summary>
        public PlayerTournamentModel ToPlayerTournamentModel(GetContestRunBoardDto dto)
        {
            // Durations are relative to now. For example, timeToFinishMs 90000 gives an end date
            // 90 seconds after this call, so converting the same DTO later shifts both dates.
            var endDate = Time.Now.AddMilliseconds(dto.timeToFinishMs);
            var lastTimeToReach = Time.Now.AddMilliseconds(dto.timeLeftToEnterBoardMs);
            var tabType = _playerTournamentHelper.ConvertToTabType(dto.playerStatus);
            var playerStatus = dto.participant ? PlayerStatus.Participant : PlayerStatus.None;
            // A board without a current user gets CurrentPlayerModel.Stub instead of null.
            var currentPlayer = dto.currentUser == null ? CurrentPlayerModel.Stub : ToCurrentPlayerModel(dto.currentUser);
            var players = dto.players.SelectArraySafe(ToPlayerModel);
            var prizes = dto.prizeTable.SelectArraySafe(x => new PrizeModel(
                x.startRank,
                x.endRank,
                x.description,
                x.rewards.SelectArraySafe(_rewardConverter.Convert)));
            var styleConfigs = dto.themeConfigs.SelectArraySafe(_styleUiConverter.ConvertToConfigsModel);
            // Same rule as the other overload: a null list gives a null dictionary, and duplicate
            // types throw.
            var tournamentItems = dto.tournamentItems?.ToDictionary(ti => ti.type, ti => ti.points);

            // This source always produces a Live, available, non-maintenance tournament and passes
            // the board's viral reference id through.
            return new PlayerTournamentModel(
                dto.runId,
                dto.scoreThreshold,
                TournamentStatus.Live,
                dto.badgeId,
                dto.themeId,
                _playerTournamentHelper.ConvertToInflowType(dto.inflowType),
                dto.firstOpen,
                endDate,
                lastTimeToReach,
                true,
                false,
                tabType,
                playerStatus,
                currentPlayer,
                players,
                prizes,
                styleConfigs,
                tournamentItems,
                dto.viralReferenceId);
        }

        /// <summary>
        /// Reward announcing participation. It carries no points, so its item type is Unknown with
        /// 0 points.
        /// </summary>
        public RewardModel ToBecameParticipantTournamentReward(string runId, int themeId, TournamentInflowType inflowType, StyleConfigsModel[] styleConfigs)
        {
            return new RewardModel
            {
                Type = RewardType.BecameParticipantPlayerTournament,
                Event = RewardEvent.PlayerTournament,
                Options = new RewardOptionsModel
                {
                    PlayerTournament = new PlayerTournamentOptionsModel(
                    runId,
                    PlayerTournamentItemType.Unknown,
                    0,
                    themeId,
                    inflowType,
                    styleConfigs)
                }
            };
        }

        /// <summary>
        /// One reward per item value. Amount is the integer division of the item's points by the
        /// points per item from tournamentItems. For example, 250 points at 50 per item gives 5. A
        /// type missing from the dictionary throws KeyNotFoundException, and a per-item value of 0
        /// throws DivideByZeroException.
        /// </summary>
        public IReadOnlyList<RewardModel> ToModifierRoundRewards(string runId, int themeId, StyleConfigsModel[] styleConfigs,
            IDictionary<PlayerTournamentItemType, int> tournamentItems, IReadOnlyList<PlayerTournamentItemModel> tournamentItemValues)
        {
            return tournamentItemValues.SelectArray(v => new RewardModel
            {
                Amount = v.Points / tournamentItems[v.ItemType],
                Event = RewardEvent.PlayerTournament,
                Type = RewardType.PlayerTournamentPoints,
                Options = new RewardOptionsModel
                {
                    PlayerTournament = new PlayerTournamentOptionsModel(
                        runId,
                        v.ItemType,
                        v.Points,
                        themeId,
                        TournamentInflowType.DaubToCollect,
                        styleConfigs)
                }
            });
        }

        /// <summary>
        /// Bingo-round reward worth the score gained in this round.
        /// </summary>
        public RewardModel ToBingoRoundReward(string runId, int themeId, int score, int prevScore, StyleConfigsModel[] styleConfigs)
        {
            // Delta of the two totals. For example, score 1200 with prevScore 1000 gives 200,
            // which becomes both Amount and the option's points.
            var reward = score - prevScore;

            return new RewardModel {
                Amount = reward,
                Event = RewardEvent.PlayerTournament,
                Type = RewardType.PlayerTournamentPoints,
                Options = new RewardOptionsModel
                {
                    PlayerTournament = new PlayerTournamentOptionsModel(
                        runId,
                        PlayerTournamentItemType.Normal,
                        reward,
                        themeId,
                        TournamentInflowType.Bingos,
                        styleConfigs)
                }
            };
        }

        /// <summary>
        /// Maps the snake_case current user, including top and win reward lists; a null user maps
        /// to null.
        /// </summary>
        private CurrentPlayerModel ToCurrentPlayerModel(CurrentUserDto dto)
        {
            if (dto == null)
                return null;

            var avatar = CreateAvatar(dto);
            var topRewards = dto.top_rewards.SelectArraySafe(_rewardConverter.Convert);
            var winRewards = dto.win_rewards.SelectArraySafe(_rewardConverter.Convert);

            return new CurrentPlayerModel(
                avatar,
                dto.user_id,
                dto.points,
                dto.rank,
                dto.user_first_name,
                dto.user_last_name,
                dto.segment_id,
                dto.group_id,
                topRewards,
                winRewards);
        }

        /// <summary>
        /// Needs a non-null entry, because CreateAvatar(UserDto) reads dto.avatar directly.
        /// </summary>
        private static PlayerModel ToPlayerModel(UserDto dto)
        {
            return new PlayerModel(
                CreateAvatar(dto),
                dto.user_id,
                dto.points,
                dto.rank,
                dto.user_first_name,
                dto.user_last_name,
                dto.segment_id,
                dto.group_id);
        }

        /// <summary>
        /// Board users keep their name and avatar in profile. A null profile yields a stub avatar
        /// and null names, and segment and group stay at their defaults because the board DTO lacks
        /// them.
        /// </summary>
        private CurrentPlayerModel ToCurrentPlayerModel(CurrentPlayerDto dto)
        {
            var avatar = CreateAvatar(dto.profile);
            var topRewards = dto.rewards.SelectArraySafe(_rewardConverter.Convert);
            var winRewards = dto.winRewards.SelectArraySafe(_rewardConverter.Convert);

            return new CurrentPlayerModel(
                avatar,
                dto.id,
                dto.score,
                dto.rank,
                dto.profile?.firstName,
                dto.profile?.lastName,
                default,
                default,
                topRewards,
                winRewards);
        }

        /// <summary>
        /// Same mapping as the board current user, without the reward lists.
        /// </summary>
        private static PlayerModel ToPlayerModel(PlayerDto dto)
        {
            return new PlayerModel(
                CreateAvatar(dto.profile),
                dto.id,
                dto.score,
                dto.rank, 
                dto.profile?.firstName,
                dto.profile?.lastName,
                default,
                default);
        }

        /// <summary>
        /// An explicit avatar object takes priority; otherwise the avatar is built from fb_user_id.
        /// </summary>
        private static UserAvatarModel CreateAvatar(UserDto dto)
        {
            if (dto.avatar != null)
                return UserAvatarConverter.ToModel(dto.avatar);

            return UserAvatarConverter.CreateSocial(dto.fb_user_id);
        }

        /// <summary>
        /// A null profile gives UserAvatarModel.Stub. An empty fbId builds an avatar from
        /// avatarType and avatarId, and any other fbId produces a social avatar.
        /// </summary>
        private static UserAvatarModel CreateAvatar(UserProfileDto dto)
        {
            if (dto == null)
                return UserAvatarModel.Stub;

            var fbId = dto.fbId;
            if (string.IsNullOrEmpty(fbId))
                return UserAvatarConverter.ToModel(new UserAvatarDto { type = dto.avatarType, id = dto.avatarId });

            return UserAvatarConverter.CreateSocial(fbId);
        }

        /// <summary>
        /// The timer is the absolute end time in Unix seconds. For example, now at 1700000000000 ms
        /// plus 90000 ms remaining gives 1700000090.
        /// </summary>
        private DataDto CreateDataDto(ContestRunDto contestRunDto)
        {
            return new DataDto
            {
                timer = (Time.Now.ToUnixMillisecondsTime() + contestRunDto.timeToFinishMs) / MillisecondsInSecond,
                theme_id = contestRunDto.themeId,
                flag_type = (int)_featuredDocksConverter.ConvertToBadgeType(contestRunDto.badgeType)
            };
        }
    }
}
