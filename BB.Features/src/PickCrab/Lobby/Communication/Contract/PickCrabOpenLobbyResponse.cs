using BB.Features.PickCrab.Common.Communication.Dto;
using BB.Features.SaveUpGame.Common.Dto;
using Newtonsoft.Json;
using BB.Features.FeaturedSystem.Dto;

#pragma warning disable CS0649
namespace BB.Features.PickCrab.Lobby.Communication.Contract
{
    /// <summary>
    /// Field names match the JSON keys the server sends for the open-lobby reply.
    /// </summary>
    [JsonObject]
    internal class PickCrabOpenLobbyResponse: SaveUpResponseDto
    {
        public PickCrabGameDataDto gameData;
        public PickCrabInventoryDto inventory;
        public PickCrabLobbyDto mainScreen;
        public bool showTutorial;
        public FeatureDto[] featuresOpen;
        /// <summary>
        /// Read by the converter together with the other fields to build the lobby model.
        /// </summary>
        public PickCrabGameDto restoredPickGame;

    }
}
