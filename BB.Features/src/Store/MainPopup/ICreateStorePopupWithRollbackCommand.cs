/*
 * Builds the store popup view from a StoreModel asynchronously and returns it in an
 * OperationResult; the token can cancel it.
 */
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup
{
    internal interface ICreateStorePopupWithRollbackCommand
    {
        Task<OperationResult<IStorePopupView>> ExecuteAsync(StoreModel storeModel, CancellationToken token);
    }
}
