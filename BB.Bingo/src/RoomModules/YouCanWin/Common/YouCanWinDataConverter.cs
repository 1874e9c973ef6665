/*
 * Turns server DTOs into the module's models. The current user's id is read once from the game
 * session at construction, so each player model can be flagged as the current user by a plain id
 * comparison. Each player's leaderboard badge path is resolved through the badge provider and the
 * badge path resolver. Only the info DTO and the reward list get null handling.
 */
using System.Linq;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Badges;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.User.Avatar;

namespace BB.Bingo.RoomModules.YouCanWin.Common
{
    internal class YouCanWinDataConverter : IYouCanWinDataConverter
    {
        private readonly IAchievementBadgeProvider _achievementBadgeProvider;
        private readonly IAchievementBadgePathResolver _achievementBadgePathResolver;

        private readonly int _userId;

        public YouCanWinDataConverter(
            IAchievementBadgeProvider achievementBadgeProvider,
            IAchievementBadgePathResolver achievementBadgePathResolver,
            GameSession gameSession)
        {
            _achievementBadgeProvider = achievementBadgeProvider;
            _achievementBadgePathResolver = achievementBadgePathResolver;
            // int.Parse throws a FormatException if the session user id is not a plain integer,
            // which fails construction.
            _userId = int.Parse(gameSession.UserProfile.UserId);
        }

        public YouCanWinInfoModel ToInfoModel(YouCanWinDto dto)
        {
            // A null DTO yields a null model, which the info provider reads as the module being
            // inactive for this room.
            if (dto == null)
            {
                return null;
            }

            return new YouCanWinInfoModel(dto.skinName, dto.showAimPopup);
        }

        public YouCanWinPlayerModel ToPlayerModel(BingoUserDataModel dataModel)
        {
            return new YouCanWinPlayerModel(dataModel.user_data_id, 
                                            dataModel.user, 
                                            dataModel.user_data_id == _userId, 
                                            dataModel.cityMode, 
                                            GatBadgePath(dataModel.user_data_id),
                                            dataModel.avatar.ToModel(), 
                                            dataModel.user_frame,
                                            dataModel.current_rank,
                                            dataModel.rankCredits,
                                            dataModel.user_flag);
        }

        public YouCanWinRewardModel[] ToRewardModels(BingoRoomUpdateDataModel dataModel)
        {
            // A missing mode_rewards list yields a shared empty array instead of null; two reward
            // entries, for example, give two models in the same order.
            return dataModel.mode_rewards?.Select(model => new YouCanWinRewardModel(model)).ToArray()
                ?? Core.Utils.Array<YouCanWinRewardModel>.Empty
                ;
        }
        
        private string GatBadgePath(int playerId)
        {
            string path = null;

            AchievementBadgeBase achievementBadgeBase = _achievementBadgeProvider.GetBadge(playerId.ToString(), AchievementBadgePlace.Leaderboard);
            // GetBadge must return an object here. Only an active badge gets a leaderboard path;
            // otherwise the method returns null and the player model keeps that null.
            if (achievementBadgeBase.IsActive)
            {
                path = _achievementBadgePathResolver.GetLeaderboardPath(achievementBadgeBase);
            }

            return path;
        }
    }
}
