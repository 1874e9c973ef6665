/*
 * Bundles the results of one crab pick into readonly fields that the constructor sets once. These
 * are the game identity and inventory balance from the common models, the updated game, the pick's
 * rewards, the lobby state and the finish-game result. No argument is checked, so any of them may
 * arrive null.
 */
using BB.Features.PickCrab.Common.Models.Lobby;

namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabPickResultModel
    {
        public readonly PickCrabGameDataModel GameData;
        public readonly PickCrabInventoryModel Inventory;
        public readonly PickCrabGameModel Game;
        public readonly PickCrabPickRewardsModel Rewards;
        public readonly PickCrabLobbyModel Lobby;
        public readonly PickCrabFinishGameResultModel FinishGameResult;

        public PickCrabPickResultModel(PickCrabGameDataModel gameData,
                                       PickCrabInventoryModel inventory,
                                       PickCrabGameModel game,
                                       PickCrabPickRewardsModel rewards,
                                       PickCrabLobbyModel lobby,
                                       PickCrabFinishGameResultModel finishGameResult)
        {
            GameData = gameData;
            Inventory = inventory;
            Game = game;
            Rewards = rewards;
            Lobby = lobby;
            FinishGameResult = finishGameResult;
        }
    }
}
