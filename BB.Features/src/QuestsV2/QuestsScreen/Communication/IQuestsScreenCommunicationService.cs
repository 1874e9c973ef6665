/*
 * Counterpart of the API with the same two calls, but it returns models wrapped in OperationResult
 * instead of raw response DTOs.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.QuestsV2.QuestsScreen.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal interface IQuestsScreenCommunicationService
    {
        Task<OperationResult<QuestsScreenViewConfigModel>> GetScreenViewConfigAsync(CancellationToken token);

        Task<OperationResult<DailyTabModel>> GetDailyTabDataAsync(CancellationToken token);
    }
}
