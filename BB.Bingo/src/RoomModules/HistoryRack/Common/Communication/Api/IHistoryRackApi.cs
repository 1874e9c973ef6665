/*
 * API contract that sends both history rack visibility flags and asynchronously yields a
 * SendCustomEventResponse.
 */
using System.Threading.Tasks;
using BB.Features.Analytics.GameInstrumentation.Communication;

namespace BB.Bingo.RoomModules.HistoryRack.Common.Communication.Api
{
    public interface IHistoryRackApi
    {
        Task<SendCustomEventResponse> SendHistoryRackStateAsync(bool isBallsRackShowed, bool isCollectionRackShowed);
    }
}
