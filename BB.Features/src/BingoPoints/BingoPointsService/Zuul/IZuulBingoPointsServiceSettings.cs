/*
 * Internal settings with one flag, GetBingoPointsViaMessagingEnabled, for the Zuul bingo points
 * service.
 */
namespace BB.Features.BingoPoints.BingoPointsService.Zuul
{
    internal interface IZuulBingoPointsServiceSettings
    {
        bool GetBingoPointsViaMessagingEnabled { get; }
    }
}
