/*
 * Extends the update request aggregator with a lifecycle. Initialize binds it to a popup view,
 * store model, view context and token, and DeInitialize is its counterpart. It raises
 * UpdateStarted and StoreUpdated, the latter with a bool and the model. It also reports whether an
 * update is requested or running and can be awaited until the active update finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup
{
    internal interface IStoreUpdateService : IStoreUpdateRequestAggregator
    {
        event Action<bool, StoreModel> StoreUpdated;
        event Action UpdateStarted;

        bool IsUpdateRequestedOrInProgress { get; }

        void Initialize(IStorePopupView popupView, StoreModel storeModel, IViewContext viewContext, CancellationToken token);
        void DeInitialize();
        Task WaitForActiveUpdateToCompleteAsync();

        /// <summary>
        /// Returns an IDisposable lock handle.
        /// </summary>
        IDisposable LockUpdate();
    }
}
