/*
 * Converts round-player data from the server into view models. The module section becomes an info
 * model, full user records become player models, and winner records become sparse player models
 * filled with defaults. The current user's id is parsed once at construction and compared with
 * each record's id to set the local-player flag. Both player conversions look up a leaderboard
 * badge path through the injected badge provider and path resolver.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Features.AchievementBadges;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.User.Avatar;
using Monosyne;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    internal class RoundPlayersDataConverter : IRoundPlayersDataConverter
    {
        private readonly IAchievementBadgeProvider _achievementBadgeProvider;

        private readonly IAchievementBadgePathResolver _achievementBadgePathResolver;

        private readonly int _userId;

        public RoundPlayersDataConverter(
            IAchievementBadgeProvider achievementBadgeProvider,
            IAchievementBadgePathResolver achievementBadgePathResolver,
            GameSession gameSession)
        {
            _achievementBadgeProvider = achievementBadgeProvider;
            _achievementBadgePathResolver = achievementBadgePathResolver;
            // The id is parsed once here, so construction throws if the session's user id is not
            // an integer, and later changes to the session are not seen.
            _userId = int.Parse(gameSession.UserProfile.UserId);
        }

        /// <summary>
        /// A null DTO gives a null model, which the info provider reads as the module being
        /// inactive.
        /// </summary>
        public RoundPlayersInfoModel ToInfoModel(RoundPlayersDto dto) =>
            dto != null ? new RoundPlayersInfoModel(dto.skinName) : null;

        public PlayerModel ToPlayerModel(BingoUserDataModel dataModel) =>
            new PlayerModel(
                dataModel.user_data_id,
                dataModel.user,
                dataModel.user_data_id == _userId,
                dataModel.cityMode,
                GatBadgePath(dataModel.user_data_id),
                UserAvatarConverter.ToModel(dataModel.avatar),
                dataModel.user_frame,
                dataModel.current_rank,
                dataModel.rankCredits,
                dataModel.user_flag);

        /// <summary>
        /// Winner records supply only the id and rank, so every other field gets zero or null.
        /// </summary>
        public PlayerModel ToDefaultWinnerModel(BingoWinnerUserDataModel dataModel) =>
            new PlayerModel(
                dataModel.user_data_id,
                null,
                dataModel.user_data_id == _userId,
                0,
                GatBadgePath(dataModel.user_data_id),
                null,
                null,
                dataModel.user_data_rank,
                0,
                null);

        /// <summary>
        /// Returns null unless the player's badge at the Leaderboard place is active; only then
        /// does the resolver supply a path.
        /// </summary>
        private string GatBadgePath(int playerId)
        {
            string badgePath = null;
            var badge = _achievementBadgeProvider.GetBadge(playerId.ToString(),
                AchievementBadgePlace.Leaderboard);
            if (badge.IsActive)
            {
                badgePath = _achievementBadgePathResolver.GetLeaderboardPath(badge);
            }

            return badgePath;
        }
    }
}
