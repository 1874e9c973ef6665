/*
 * Sends the out-of-credits parameters and awaits the response DTO.
 */
using System.Threading.Tasks;

namespace BB.Features.Credits.OutOfCredits.Communication
{
    internal interface IOutOfCreditsApi
    {
        Task<OutOfCreditsResponseDto> SendOutOfCreditsAsync(OutOfCreditsParams parameters);
    }
}
