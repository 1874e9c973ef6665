/*
 * Declares an activity flag and asynchronous creation of an array of booster info pages.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using System.Threading;
    using System.Threading.Tasks;

    using Core;

    internal interface IBoostersInfoPagesFactory {
        bool IsActive { get; }

        Task<OperationResult<IBoostersInfoPage[]>> CreateAsync(CancellationToken token);
    }
}
