/*
 * Declares a disposable pool: bundle views are taken asynchronously by card count, with an
 * operation result, and handed back through Return.
 */
using System;
using System.Threading.Tasks;

using Core;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    internal interface IPurchaseBundleViewPool : IDisposable {
        Task<OperationResult<IBundleView>> TakeAsync(int cardCount);

        void Return(IBundleView bundle);
    }
}
