/*
 * Declares creation of bundle window views and mode selector views directly from a BffModel, and
 * creation of chest views asynchronously from a ChestModel.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common {
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.Bff.Common.Models;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;

    using Core;

    internal interface IPurchaseBundlesRackViewsFactory {
        IPurchaseBundleRackView CreateBundleWindowView(BffModel model);

        /// <summary>
        /// Only the chest view is loaded asynchronously; its outcome comes back in an operation
        /// result and the load can be cancelled.
        /// </summary>
        Task<IOperationResult<IContentView>> CreateChestViewAsync(ChestModel model, CancellationToken token);

        IModeSelectorView CreateModeSelectorView(BffModel model);
    }
}
