/*
 * Maps each of the four pick-crab server responses (open lobby, start game, pick result, close
 * game) to a model wrapped in SaveUpDataModel; the close-game response becomes an array of feature
 * models instead of its own model type.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.PickCrab.Game.Communication.Contract;
using BB.Features.PickCrab.Lobby.Communication.Contract;
using BB.Features.SaveUpGame.Common;

namespace BB.Features.PickCrab.Common.Communication
{
    internal interface IPickCrabConverter
    {
        SaveUpDataModel<PickCrabOpenLobbyModel> ConvertToOpenLobbyModel(PickCrabOpenLobbyResponse dto);

        SaveUpDataModel<PickCrabStartGameModel> ConvertToStartGameModel(PickCrabStartGameResponse dto);

        SaveUpDataModel<PickCrabPickResultModel> ConvertToPickResultModel(PickCrabPickResultResponse dto);

        SaveUpDataModel<FeatureModel[]> ConvertToCloseGameModel(PickCrabCloseGameResponse dto);
    }
}
