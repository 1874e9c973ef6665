/*
 * Declares an activity flag and asynchronous creation of a single common info page.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using System.Threading;
    using System.Threading.Tasks;

    using Core;

    internal interface ICommonInfoPagesFactory {
        bool IsActive { get; }

        Task<OperationResult<ICommonInfoPage>> CreateAsync(CancellationToken token);
    }
}
