/*
 * Raw Blast server calls, each keyed by blastId and returning a response DTO: tutorial impression
 * with a skipped flag, get data, pick a cell by index, and close the game.
 */
using System.Threading.Tasks;
using BB.Features.Blast.Common.Communication.Dto;

namespace BB.Features.Blast.Common.Communication.Api
{
    internal interface IBlastApi
    {
        Task<BlastTutorialImpressionResponseDto> SendTutorialImpressionAsync(int blastId, bool wasSkipped);
        Task<BlastGetDataResponseDto> GetDataAsync(int blastId);
        Task<BlastPickCellResponseDto> PickCellAsync(int blastId, int cellIndex);
        Task<BlastCloseResponseDto> ProcessCloseGameAsync(int blastId);
    }
}
