/*
 * Fetches postcard data for a city id as an awaitable response.
 */
using System.Threading.Tasks;

namespace BB.Features.Postcard.Communication
{
    internal interface IPostcardApi
    {
        Task<PostcardGetDataResponse> GetDataAsync(int cityId);
    }
}
