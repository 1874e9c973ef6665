/*
 * Declares two asynchronous API calls: processing a kick for an integer aim progress, and fetching
 * boost widget feature data for a city id.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Dto;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api
{
    internal interface IWomenSoccerApi
    {
        Task<WomenSoccerKickBallResponse> ProcessKickBallResponseAsync(int aimProgress);
        Task<GetBoostWidgetFeatureResponseDto> GetBoostWidgetFeatureAsync(int cityId);
    }
}
