using System.Linq;
using BB.App.Games;
using BB.App.Map.Models;
using BB.Features.Communication;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.App.Map.Lobby
{
    internal static class LobbyGameResultModelConverter
    {
        /// <summary>
        /// Converts result data from game to lobby flow context that may restore lobby state to state after game
        /// </summary>
        public static RoomDisconnectedContext ToLobbyFlowContext(this ProcessRoundResponse resultData)
        {
            if (resultData == null)
            {
                return null;
            }

            // Keeps only rewards the map handles, turned into reward models and materialized once
            // with ToList.
            var unlockAnimationRewards = ((IDataEnumerator<RewardDto>)resultData).Enumerate()
                .Where(x => x.IsHandledOnMapReward())
                .Select(r => RewardDataConverter.ToModel(r))
                .ToList();

            return new RoomDisconnectedContext(unlockAnimationRewards);
        }

        /// <summary>
        /// Converts lobby flow context that restores state of lobby after bingo game to lobby result model that can be consumed by Lobby to animate lobby.
        /// </summary>
        public static ILobbyGameResultModel ToLobbyResultModel(this RoomDisconnectedContext context, int cityId)
        {
            if (context == null)
            {
                return null;
            }

            // Unlocked cities are taken from every reward, not just from the given city.
            var unlockedCities = context.UnlockAnimationRewards
                .Where(r => r.Type == RewardType.UnlockCity)
                .Select(m => m.ItemId);

            // Stars count only for the given city; e.g. tokens 2 for this city and 4 for another
            // give 2.
            var receivedStars = context.UnlockAnimationRewards
                .Where(r => r.Type == RewardType.ActivityProgressTokens && r.Options.CityId == cityId)
                .Sum(m => m.Amount);

            return new LobbyGameResultModel(unlockedCities, receivedStars);
        }
        
        /// <summary>
        /// A null input gives null, not an empty model, so callers must check for it.
        /// </summary>
        public static ILobbyGameResultModel ToLobbyResultModel(this BingoRewardsInfo context)
        {
            if (context == null)
            {
                return null;
            }

            return new LobbyGameResultModel(
                context.CityTickets,
                context.EarnedStarsAmount);
        }
    }
}
