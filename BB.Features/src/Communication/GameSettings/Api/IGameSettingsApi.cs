/*
 * Fetches game settings for the given keys in one GameSettingsResponse.
 */
using System.Threading.Tasks;
using BB.Features.Communication.GameSettings.Dto;

namespace BB.Features.Communication.GameSettings.Api
{
    public interface IGameSettingsApi
    {
        Task<GameSettingsResponse> GetGameSettingsAsync(string[] keys);
    }
}
