/*
 * Declares an activity flag and asynchronous, cancellable creation of one explanation video info
 * page.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using System.Threading;
    using System.Threading.Tasks;

    using Core;

    internal interface IExplanationVideoInfoPageFactory {
        bool IsActive { get; }

        Task<OperationResult<IExplanationVideoInfoPage>> CreateAsync(CancellationToken token);
    }
}
