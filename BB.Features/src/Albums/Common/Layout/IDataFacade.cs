/*
 * Data access over a response type: an async fetch in a view context that returns an
 * OperationResult, a direct update with new data, and an update request.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using Core;

namespace BB.Features.Albums.Common.Layout
{
    internal interface IDataFacade<TData> where TData : GetDataResponseBase
    {
        Task<OperationResult<TData>> GetDataAsync(IViewContext viewContext, CancellationToken token);
        void Update(TData data);
        void RequestUpdate();
    }
}
