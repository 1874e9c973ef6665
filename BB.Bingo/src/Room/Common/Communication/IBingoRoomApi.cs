/*
 * Room API with two asynchronous requests keyed by city id: one sends an impression of a given
 * type and one updates an obstacle's completion tooltip state.
 */
using BB.Bingo.Room.Common.Communication.Dtos;
using BB.Bingo.Room.Common.Communication.Models;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;

namespace BB.Bingo.Room.Common.Communication
{
    public interface IBingoRoomApi
    {
        Task<ImpressionResponse> SendImpressionAsync(string impressionType, int cityId);
        Task<ObstacleTrailUpdateCompletionTooltipStateResponseDto> UpdateCompletionTooltipStateAsync(int cityId, string obstacleId);
    }
}
