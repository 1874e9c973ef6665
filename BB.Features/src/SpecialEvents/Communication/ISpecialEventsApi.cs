/*
 * Asynchronously fetches the GetActiveSpecialEventsResponse, taking no arguments.
 */
using System.Threading.Tasks;

namespace BB.Features.SpecialEvents.Communication
{
    internal interface ISpecialEventsApi
    {
        Task<GetActiveSpecialEventsResponse> GetActiveSpecialEventsAsync();
    }
}
