/*
 * Close-game reply type that adds nothing to its inherited SaveUpResponseDto fields.
 */
using BB.Features.SaveUpGame.Common.Dto;
using Newtonsoft.Json;

namespace BB.Features.PickCrab.Lobby.Communication.Contract
{
    [JsonObject]
    internal class PickCrabCloseGameResponse: SaveUpResponseDto
    {
    }
}
