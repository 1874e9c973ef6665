/*
 * Reports through one flag whether the bingo points service is available.
 */
namespace BB.Features.BingoPoints.BingoPointsService
{
    public interface IBingoPointsStatusProvider
    {
        bool ServiceAvailable { get; }
    }
}
