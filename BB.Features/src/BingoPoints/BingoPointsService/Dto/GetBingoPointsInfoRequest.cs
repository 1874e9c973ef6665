/*
 * Bingo points info request that carries no fields of its own.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Dto
{
    class GetBingoPointsInfoRequest
    {
    }
}
