/*
 * Holds lobby state: the castles, the progress pass, and the round and level reward views. Unlike
 * the other models, the castles and reward lists can be replaced through the update methods. Every
 * holder of this instance therefore sees the new arrays, while the progress pass stays fixed.
 */
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.PickCrab.Common.Models.Lobby
{
    internal class PickCrabLobbyModel
    {
        public readonly ProgressPass ProgressPass;

        public PickCrabLobbyModel(PickCrabCastleModel[] castles,
                                  ProgressPass progressPass,
                                  RewardModel[] roundRewardViews,
                                  RewardModel[] levelRewardViews)
        {
            Castles = castles;
            RoundRewardViews = roundRewardViews;
            LevelRewardViews = levelRewardViews;
            ProgressPass = progressPass;
        }

        public PickCrabCastleModel[] Castles { get; private set; }

        public RewardModel[] RoundRewardViews { get; private set; }

        public RewardModel[] LevelRewardViews { get; private set; }

        public void UpdateCastles(PickCrabCastleModel[] castles)
        {
            Castles = castles;
        }

        public PickCrabCastleModel GetCastle(int castleNumber)
        {
            // Returns the first castle whose number matches, or null if none does; a null Castles
            // array makes this throw.
            return Castles.FirstOrDefault(c => c.CastleNumber == castleNumber);
        }
        
        public void UpdateRewards(RewardModel[] lobbyRoundRewardViews, RewardModel[] lobbyLevelRewardViews)
        {
            RoundRewardViews = lobbyRoundRewardViews;
            LevelRewardViews = lobbyLevelRewardViews;
        }
    }
}
