/*
 * Gathers the data returned when the lobby opens: game identity, symbol balance, lobby state,
 * whether to show the rules, the open features and a restored game. RestoredGame is stored exactly
 * as given, and nothing here requires it to be non-null.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickCrab.Common.Models.Game;

namespace BB.Features.PickCrab.Common.Models.Lobby
{
    internal class PickCrabOpenLobbyModel
    {
        public readonly PickCrabGameDataModel GameData;
        public readonly PickCrabInventoryModel Inventory;
        public readonly PickCrabLobbyModel Lobby;
        public readonly bool ShowRules;
        public readonly FeatureModel[] FeaturesOpen;
        public readonly PickCrabGameModel RestoredGame;

        public PickCrabOpenLobbyModel(PickCrabGameDataModel gameData,
                                      PickCrabInventoryModel inventory,
                                      PickCrabLobbyModel lobby,
                                      bool showRules,
                                      FeatureModel[] featuresOpen,
                                      PickCrabGameModel restoredGame)
        {
            GameData = gameData;
            Inventory = inventory;
            Lobby = lobby;
            FeaturesOpen = featuresOpen;
            RestoredGame = restoredGame;
            ShowRules = showRules;
        }
    }
}
