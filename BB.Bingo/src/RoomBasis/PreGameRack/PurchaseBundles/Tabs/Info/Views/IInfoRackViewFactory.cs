/*
 * Declares asynchronous, cancellable creation of the room info rack view, wrapped in an operation
 * result.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views {
    using System.Threading;
    using System.Threading.Tasks;

    using Core;

    internal interface IInfoRackViewFactory {
        Task<OperationResult<IInfoRackView>> CreateRoomInfoViewAsync(CancellationToken token);
    }
}
