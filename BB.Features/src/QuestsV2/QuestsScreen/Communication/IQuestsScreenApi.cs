/*
 * Raw quests screen endpoints that return response DTOs for the view config and the daily tab
 * data, with no result wrapper. Both can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal interface IQuestsScreenApi
    {
        Task<ScreenViewConfigResponseDto> GetScreenViewConfigAsync(CancellationToken token);

        Task<DailyTabDataResponseDto> GetDailyTabDataAsync(CancellationToken token);
    }
}
