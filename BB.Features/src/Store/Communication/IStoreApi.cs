/*
 * Store API calls: a start-session call with a coupon id, an update check within a session with
 * coupon ids, a balance fetch, and tab and animation impression logging. The session, update and
 * balance calls return raw response DTOs rather than OperationResult-wrapped models. None of the
 * methods take a cancellation token.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BB.Features.Store.Communication.Dtos;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using System.Threading.Tasks;

namespace BB.Features.Store.Communication
{
    public interface IStoreApi
    {
        Task<StoreStartSessionResponseDto> GetStoreAsync(string couponUuid);
        Task<StoreCheckUpdateResponseDto> UpdateStoreAsync(string sessionUuid, IEnumerable<string> couponUuids);
        Task<StoreCheckBalanceUpdateResponseDto> GetStoreBalanceAsync();
        Task LogImpressionAsync(StoreTab storeTab,
            ReadOnlyDictionary<string, string> context,
            StoreOpeningContext storeOpeningContext);
        Task LogAnimationImpressionAsync(StoreTab tab);
    }
}
