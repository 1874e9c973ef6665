/*
 * Declares internal asynchronous open, spend and close calls for a craft. Each takes an int craft
 * id and returns its own response DTO.
 */
using BB.Features.Craft.Common.Communication.Contract;
using System.Threading.Tasks;

namespace BB.Features.Craft.Common.Communication
{
    internal interface ICraftApi
    {
        Task<CraftOpenResponseDto> OpenAsync(int craftId);
        Task<CraftSpendResponseDto> SpendAsync(int craftId);
        Task<CraftCloseResponseDto> CloseAsync(int craftId);
    }
}
