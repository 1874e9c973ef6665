/*
 * Request layer for dice meta data and thrown dice results. Results come wrapped in
 * OperationResult, and each call takes an IViewContext and a CancellationToken. Unlike
 * IDiceMetaApi, no challenge id is passed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal interface IDiceMetaCommunicationService
    {
        Task<OperationResult<GetDiceMetaDataResponse>> RequestDiceMetaDataAsync(IViewContext viewContext, CancellationToken token);
        Task<OperationResult<GetThrownDiceResultResponse>> RequestThrownDiceResultAsync(bool autoRoll, IViewContext viewContext, CancellationToken token);
    }
}
