/*
 * Server calls for a wheel by id and endpoint: accept returns a response object, while decline and
 * skip return nothing.
 */
using System.Threading.Tasks;
using BB.Features.WheelOfOffers.Api.Dto;

namespace BB.Features.WheelOfOffers.Api
{
    public interface IWheelOfOffersApi
    {
        Task<WooAcceptResponse> AcceptAsync(int wheelId, string endpoint);
        
        Task DeclineAsync(int wheelId, string endpoint);

        Task SkipAsync(int wheelId, string endpoint);
    }
}
