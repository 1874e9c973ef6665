/*
 * Declares asynchronous creation of the full array of info pages, wrapped in an operation result.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using System.Threading;
    using System.Threading.Tasks;

    using Core;

    internal interface IPurchaseBundlesInfoPagesFactory {
        Task<OperationResult<IPurchaseBundlesInfoPage[]>> CreateAsync(CancellationToken token);
    }
}
